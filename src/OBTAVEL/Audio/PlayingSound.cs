using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

namespace OBTAVEL.Audio
{
    /// <summary>
    /// One sound started by AudioHandler.Start: its own AudioSource on an object that survives
    /// scene loads, removed when the sound ends or is stopped.
    /// </summary>
    public class PlayingSound
    {
        /// <summary>
        /// Whether misuse, such as stopping a sound that has already ended, logs a warning.
        /// </summary>
        public bool allowWarnings = true;

        internal readonly StreamGroup group;
        internal readonly AudioClip clip;
        private readonly bool ignore_pause;

        private AudioSource source;
        private bool game_paused;

        internal PlayingSound(StreamGroup group, AudioClip clip, bool ignore_pause)
        {
            this.group = group;
            this.clip = clip;
            this.ignore_pause = ignore_pause;
        }

        internal void Play(float volume, float pitch, bool loop, AudioMixerGroup mixer_group, bool mute)
        {
            var obj = new GameObject("Sound " + group.ToString() + ": " + clip.name);
            Object.DontDestroyOnLoad(obj);
            source = obj.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.pitch = pitch;
            source.loop = loop;
            source.mute = mute;
            source.outputAudioMixerGroup = mixer_group;
            source.Play();

            AudioController.Register(this);
            if (PauseManager.IsPaused())
            {
                GamePause(true);
            }
            CoroutineHandler.Start(WatchEnd());
        }

        /// <summary>
        /// True from Start until the sound ends or is stopped, also while the game pause holds it.
        /// </summary>
        public bool IsPlaying()
        {
            return source && (game_paused || source.isPlaying);
        }

        public void Stop()
        {
            if (!IsPlaying())
            {
                if (allowWarnings)
                {
                    Debug.LogWarning("PlayingSound: " + (clip ? clip.name : "no clip") + " is not playing");
                }
                return;
            }
            source.Stop();
            Release();
        }

        internal void SetMute(bool mute)
        {
            if (source)
            {
                source.mute = mute;
            }
        }

        internal void SetVolume(float volume)
        {
            if (source)
            {
                source.volume = volume;
            }
        }

        internal void SetLoop(bool loop)
        {
            if (source)
            {
                source.loop = loop;
            }
        }

        /// <summary>
        /// PauseManager's pause reaches every sound that does not ignore it.
        /// </summary>
        internal void GamePause(bool pause)
        {
            if (ignore_pause || !source || pause == game_paused)
            {
                return;
            }
            game_paused = pause;
            if (pause)
            {
                source.Pause();
            }
            else
            {
                source.UnPause();
            }
        }

        private IEnumerator WatchEnd()
        {
            while (IsPlaying())
            {
                yield return null;
            }
            Release();
        }

        private void Release()
        {
            AudioController.Unregister(this);
            if (source)
            {
                Object.Destroy(source.gameObject);
            }
            source = null;
        }
    }
}
