/*
 * Timeline track and clip types that play sounds through AudioHandler streams. When the graph is
 * built, the track copies its group, duplicate rule and mixer group onto each clip's handler. Each
 * clip then gets its AudioClip, either assigned directly or looked up by name through
 * LocalizationManager, works out its duration and hands the handler to an AudioPlayBehaviour. That
 * behaviour starts the sound when the clip begins and stops it when the clip pauses. The mixer
 * behaviour does no blending of its own.
 */
using UnityEngine;
using UnityEngine.Timeline;
using UnityEngine.Playables;
using UnityEngine.Audio;

using OBTAVEL.Audio;

namespace OBTAVEL
{
    namespace Playables {

        [TrackColor(0.66f, 0.12f, 0.77f)]
        [TrackClipType(typeof(AudioPlayClip))]
        [TrackClipType(typeof(AudioPlayName))]
        public class AudioPlayTrack : PlayableTrack
        {
            public StreamGroup group;
            public AudioMixerGroup mixerGroup;
            public bool allowDuplicate = true;

            public override void GatherProperties(PlayableDirector director, IPropertyCollector driver)
            {
                base.GatherProperties(director, driver);
                // Names the track after its stream group, so the timeline shows which group the
                // track feeds.
                this.name = "Play " + group.ToString();
            }

            public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
            {
                // Both clip types derive from AudioPlayAsset, so the cast reaches the shared
                // handler. Track settings are pushed onto every clip before playback, so all clips
                // on the track share them.
                for(int i = 0; i < m_Clips.Count; ++i) {
                    AudioPlayAsset aa = m_Clips[i].asset as AudioPlayAsset;
                    m_Clips[i].displayName = aa.VisibleName();
                    aa.audio.stream.Group(group).AllowDuplicate(allowDuplicate).MixerGroup(mixerGroup);
                }

                return ScriptPlayable<AudioPlayMixerBehaviour>.Create(graph, inputCount);
            }
        }

        [System.Serializable]
        public abstract class AudioPlayAsset : PlayableAsset, ITimelineClipAsset
        {
            /// <summary>
            /// Serialized behaviour whose handler holds the clip's settings. CreatePlayable passes
            /// it as the template for the playable it creates.
            /// </summary>
            public AudioPlayBehaviour audio = new AudioPlayBehaviour();

            protected double total_duration;

            public override double duration { get { return total_duration; } }

            public abstract string VisibleName();

            public ClipCaps clipCaps {
                // Timeline lets a clip loop only when its handler is set to loop.
                get { return (audio.stream.Loop()) ? ClipCaps.Looping : ClipCaps.None; }
            }
        }

        public class AudioPlayMixerBehaviour : PlayableBehaviour
        {

        }

        [System.Serializable]
        public class AudioPlayBehaviour : PlayableBehaviour
        {
            public AudioHandler stream = new AudioHandler();

            PlayingSound playing;

            public override void OnBehaviourPlay(Playable playable, FrameData info)
            {
                base.OnBehaviourPlay(playable, info);

                // Sound plays only in play mode, so timeline scrubbing in edit mode stays silent.
                if(Application.isPlaying)
                {
                    playing = stream.Start();
                    playing.allowWarnings = false;
                }
            }

            public override void OnBehaviourPause(Playable playable, FrameData info)
            {
                base.OnBehaviourPause(playable, info);

                // Stays null until the first play in play mode, so pausing while editing does
                // nothing.
                if(playing != null)
                {
                    playing.Stop();
                }
            }
        }

        [System.Serializable]
        public class AudioPlayClip : AudioPlayAsset
        {
            public AudioClip clip;

            public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
            {
                // Duration is the clip length divided by the absolute pitch. For example, 88200
                // samples at 44100 Hz is 2 s, and at pitch 0.5 it lasts 4 s. With no clip, or with
                // pitch 0, the duration stays 0.
                total_duration = 0.0;

                if(clip && audio.stream.Pitch() != 0.0f)
                {
                    total_duration = ((double)clip.samples / clip.frequency) / Mathf.Abs(audio.stream.Pitch());
                }

                audio.stream.InitClips(new AudioClip[] { clip });

                // The handler ignores pause exactly when the director runs on unscaled game time,
                // which matches the timeline's own clock.
                audio.stream.IgnorePause(graph.GetTimeUpdateMode() == DirectorUpdateMode.UnscaledGameTime);

                return ScriptPlayable<AudioPlayBehaviour>.Create(graph, audio);
            }

            public override string VisibleName()
            {
                if(clip) {
                    return clip.name;
                } else {
                    return "Audio Clip";
                }
            }
        }

        [System.Serializable]
        public class AudioPlayName : AudioPlayAsset
        {
            public string clipName;

            public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
            {
                // In the editor outside play mode, localisation is set up once, guarded by a
                // static flag, so the name lookup below can find sounds while the timeline is
                // being edited.
                if(!resourcesReady && Application.isEditor && !Application.isPlaying)
                {
                    Languages.SetLanguage(Languages.Language.Russian, false);
                    LocalizationManager.InitNonLanguage();
                    resourcesReady = true;
                }

                total_duration = 0.0;

                AudioClip clip = null;
                // An empty name leaves clip null, and the handler still receives a one-element
                // array holding null.
                if(!string.IsNullOrEmpty(clipName))
                {
                    clip = LocalizationManager.GetSound(clipName);
                    if(clip && audio.stream.Pitch() != 0.0f)
                    {
                        total_duration = ((double)clip.samples / clip.frequency) / Mathf.Abs(audio.stream.Pitch());
                    }
                }

                audio.stream.InitClips(new AudioClip[] { clip });

                audio.stream.IgnorePause(graph.GetTimeUpdateMode() == DirectorUpdateMode.UnscaledGameTime);

                return ScriptPlayable<AudioPlayBehaviour>.Create(graph, audio);
            }

            public override string VisibleName()
            {
                if(string.IsNullOrEmpty(clipName)) {
                    return "Audio In Resources";
                } else {
                    return clipName;
                }
            }

            /// <summary>
            /// Shared by all AudioPlayName instances, so the editor setup runs only the first time.
            /// </summary>
            static bool resourcesReady = false;
        }
    }
}
