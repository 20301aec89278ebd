using UnityEngine;

namespace Spine.Unity {
    /// <summary>Interface for use with SkeletonRenderSeparator. Designed to support SkeletonRenderer, SkeletonAnimation, and SkeletonUtilityBone. Usage: ISkeletonRenderer previousRenderer = component as ISkeletonRenderer;.</summary>
    public interface IHasSkeletonRenderer {
        SkeletonRenderer SkeletonRenderer { get; }
    }

    /// <summary>Interface for use with components that contain an AnimationState. Designed to support SkeletonAnimation and SkeletonGraphic. Usage: IAnimationStateComponent component as IAnimationStateComponent;.</summary>
    public interface IAnimationStateComponent {
        AnimationState AnimationState { get; }
    }
}
