using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace OBTAVEL.Audio
{
    /// <summary>
    /// A configured sound: its clips, group and play settings, set with chained calls, e.g.
    /// AudioController.Play("name").IgnorePause().Start(). Start() plays it and returns the
    /// playing instance. Serializable, so a timeline clip keeps its settings.
    /// </summary>
    [Serializable]
    public class AudioHandler
    {
        [SerializeField] private AudioClip[] clips = new AudioClip[0];
        [SerializeField] private StreamGroup group = StreamGroup.FX;
        [SerializeField] private bool allow_duplicate = true;
        [SerializeField] private bool ignore_pause = false;
        [SerializeField] private bool loop = false;
        [SerializeField] private float pitch = 1f;
        [SerializeField] private float volume = 1f;
        [SerializeField] private AudioMixerGroup mixer_group;

        public AudioHandler() { }

        /// <summary>
        /// The clips to play; each Start picks one of those present at random.
        /// </summary>
        public AudioHandler InitClips(AudioClip[] clips)
        {
            this.clips = clips ?? new AudioClip[0];
            return this;
        }

        public AudioHandler Group(StreamGroup group)
        {
            this.group = group;
            return this;
        }

        /// <summary>
        /// When not allowed, Start returns the sound of the same clip already playing in the
        /// group instead of starting a second one.
        /// </summary>
        public AudioHandler AllowDuplicate(bool allow)
        {
            allow_duplicate = allow;
            return this;
        }

        /// <summary>
        /// The sound goes on while PauseManager pauses the game.
        /// </summary>
        public AudioHandler IgnorePause(bool ignore = true)
        {
            ignore_pause = ignore;
            return this;
        }

        public bool Loop()
        {
            return loop;
        }

        public AudioHandler Loop(bool loop)
        {
            this.loop = loop;
            return this;
        }

        /// <summary>
        /// Output mixer group of the sound; null plays straight to the listener.
        /// </summary>
        public AudioHandler MixerGroup(AudioMixerGroup group)
        {
            mixer_group = group;
            return this;
        }

        public float Pitch()
        {
            return pitch;
        }

        public AudioHandler Volume(float volume)
        {
            this.volume = volume;
            return this;
        }

        /// <summary>
        /// Plays one of the clips in the group (muted when the group is muted; paused at once when
        /// the game is paused and the sound does not ignore the pause). With no clip a warning is
        /// logged and the returned sound is not playing.
        /// </summary>
        public PlayingSound Start()
        {
            var present = new List<AudioClip>();
            foreach (AudioClip clip in clips)
            {
                if (clip)
                {
                    present.Add(clip);
                }
            }

            if (present.Count == 0)
            {
                Debug.LogWarning("AudioHandler: no clip to play in " + group.ToString());
                return new PlayingSound(group, null, ignore_pause);
            }

            AudioClip chosen = present[UnityEngine.Random.Range(0, present.Count)];

            if (!allow_duplicate)
            {
                PlayingSound playing = AudioController.FindPlaying(group, chosen);
                if (playing != null)
                {
                    return playing;
                }
            }

            var sound = new PlayingSound(group, chosen, ignore_pause);
            sound.Play(volume, pitch, loop, mixer_group, AudioController.GetGroup(group).IsMuted());
            return sound;
        }
    }
}
