// Stand-in for Unity's UnityEngine.Playables (engine not available here): a PlayableGraph with its time
// update mode (GameTime unless set), Playable / ScriptPlayable<T> handles that hold their behaviour,
// PlayableAsset, PlayableBehaviour and PlayableDirector. Nothing plays a graph by itself: Timeline's
// player is not part of this stand-in, so the behaviour's callbacks run when a caller invokes them.
using System;

namespace UnityEngine.Playables
{
    public enum DirectorUpdateMode
    {
        GameTime,
        UnscaledGameTime
    }

    public struct FrameData
    {
    }

    public struct PlayableGraph
    {
        DirectorUpdateMode mode;

        public static PlayableGraph Create()
        {
            return new PlayableGraph();
        }

        public DirectorUpdateMode GetTimeUpdateMode()
        {
            return mode;
        }

        public void SetTimeUpdateMode(DirectorUpdateMode value)
        {
            mode = value;
        }
    }

    public struct Playable
    {
        internal PlayableBehaviour behaviour;

        public static Playable Null
        {
            get { return new Playable(); }
        }

        public static Playable Create(PlayableGraph graph, int inputCount = 0)
        {
            return new Playable();
        }
    }

    public struct ScriptPlayable<T> where T : PlayableBehaviour, new()
    {
        T behaviour;

        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount = 0)
        {
            return new ScriptPlayable<T> { behaviour = new T() };
        }

        // As in Unity, the playable gets its own copy of the template.
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template, int inputCount = 0)
        {
            T b = template != null ? (T)template.Clone() : new T();
            return new ScriptPlayable<T> { behaviour = b };
        }

        public T GetBehaviour()
        {
            return behaviour;
        }

        public static implicit operator Playable(ScriptPlayable<T> playable)
        {
            return new Playable { behaviour = playable.behaviour };
        }

        public static explicit operator ScriptPlayable<T>(Playable playable)
        {
            if (playable.behaviour != null && !(playable.behaviour is T))
            {
                throw new InvalidCastException("The playable's behaviour is a " + playable.behaviour.GetType().Name + ", not a " + typeof(T).Name + ".");
            }
            return new ScriptPlayable<T> { behaviour = (T)playable.behaviour };
        }
    }

    public abstract class PlayableBehaviour : ICloneable
    {
        public virtual void OnBehaviourPlay(Playable playable, FrameData info)
        {
        }

        public virtual void OnBehaviourPause(Playable playable, FrameData info)
        {
        }

        public virtual object Clone()
        {
            return MemberwiseClone();
        }
    }

    public abstract class PlayableAsset : Object
    {
        // Unity's default: an asset without a length of its own is infinite.
        public virtual double duration
        {
            get { return double.PositiveInfinity; }
        }

        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }

    public sealed class PlayableDirector : Behaviour
    {
    }
}
