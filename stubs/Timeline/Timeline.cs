// Stand-in for Unity's UnityEngine.Timeline package (not available here): TrackAsset with its clips
// (CreateClip adds one), PlayableTrack, TimelineClip, ClipCaps, ITimelineClipAsset,
// IPropertyCollector and the track attributes. There is no timeline player.
using System;
using System.Collections.Generic;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    [Flags]
    public enum ClipCaps
    {
        None = 0,
        Looping = 1
    }

    public interface IPropertyCollector
    {
    }

    public interface ITimelineClipAsset
    {
        ClipCaps clipCaps { get; }
    }

    public class TimelineClip
    {
        public Object asset { get; set; }

        public string displayName { get; set; }
    }

    public abstract class TrackAsset : PlayableAsset
    {
        [SerializeField]
        protected List<TimelineClip> m_Clips = new List<TimelineClip>();

        // Adds a clip holding a new asset of type T, named after the type as the editor does.
        public TimelineClip CreateClip<T>() where T : PlayableAsset, new()
        {
            TimelineClip clip = new TimelineClip { asset = new T(), displayName = typeof(T).Name };
            m_Clips.Add(clip);
            return clip;
        }

        public override Playable CreatePlayable(PlayableGraph graph, GameObject go)
        {
            return Playable.Null;
        }

        public virtual Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            return Playable.Create(graph, inputCount);
        }

        public virtual void GatherProperties(PlayableDirector director, IPropertyCollector driver)
        {
        }
    }

    public class PlayableTrack : TrackAsset
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class TrackClipTypeAttribute : Attribute
    {
        public TrackClipTypeAttribute(Type clipClass)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackColorAttribute : Attribute
    {
        public TrackColorAttribute(float r, float g, float b)
        {
        }
    }
}
