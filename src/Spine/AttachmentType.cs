/*
 * Shared Spine enums for blend, mix, transform, position, spacing, rotate and texture-wrap modes,
 * plus an Update contract extended by ordered constraints, a renderer-object accessor and an
 * atlas-page texture loader.
 */
namespace Spine {
        public enum BlendMode { Normal, Additive, Multiply, Screen };
        public enum MixDirection { In, Out }

        [System.Flags]
        public enum TransformMode {
                Normal = 0,
                /// <summary>
                /// Because the enum is a flags type, OnlyTranslation (7) combines bits 1, 2 and 4,
                /// and NoScaleOrReflection (6) combines 2 and 4; bit 4 has no name of its own.
                /// </summary>
                OnlyTranslation = 7, NoRotationOrReflection = 1, NoScale = 2, NoScaleOrReflection = 6,
        }

        public enum PositionMode { Fixed, Percent };
        public enum SpacingMode { Length, Fixed, Percent };
        public enum RotateMode { Tangent, Chain, ChainScale };

        public enum MixPose { Setup, Current, CurrentLayered };

        public enum TextureWrap { MirroredRepeat, ClampToEdge, Repeat };

        public interface IUpdatable {
                void Update ();
        }

        public interface IConstraint : IUpdatable {
                int Order { get; }
        }

        public interface IHasRendererObject {
                object RendererObject { get; }
        }

        public interface TextureLoader {
                void Load (AtlasPage page, string path);
                void Unload (object texture);
        }
}
