using System.Collections.Generic;
using OBTAVEL.Audio;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// The game's sounds in three groups, FX, VOICE and MUSIC, each with a mute saved in
    /// PlayerPrefs. Sounds are found by name through LocalizationManager; they pause with
    /// PauseManager unless started with IgnorePause.
    /// </summary>
    public static class AudioController
    {
        private class AudioGroup : IAudioGroup
        {
            public readonly List<PlayingSound> sounds = new List<PlayingSound>();
            private readonly string prefs_key;

            public AudioGroup(StreamGroup group)
            {
                prefs_key = "OBTAVEL.AudioController.Mute." + group.ToString();
            }

            public bool IsMuted()
            {
                return PlayerPrefs.GetInt(prefs_key, 0) == 1;
            }

            public void SetMute(bool mute)
            {
                PlayerPrefs.SetInt(prefs_key, mute ? 1 : 0);
                foreach (var sound in sounds)
                {
                    sound.SetMute(mute);
                }
            }
        }

        private static readonly Dictionary<StreamGroup, AudioGroup> groups = new Dictionary<StreamGroup, AudioGroup>();

        static AudioController()
        {
            foreach (StreamGroup group in System.Enum.GetValues(typeof(StreamGroup)))
            {
                groups.Add(group, new AudioGroup(group));
            }
            PauseManager.OnPause += OnPause;
        }

        public static IAudioGroup GetGroup(StreamGroup group)
        {
            return groups[group];
        }

        /// <summary>
        /// Mutes or unmutes the sound groups, FX and VOICE, and MUSIC too when with_music; the
        /// choice is saved and applies to the sounds playing now.
        /// </summary>
        public static void MuteAllStreams(bool mute, bool with_music)
        {
            foreach (var pair in groups)
            {
                if (pair.Key != StreamGroup.MUSIC || with_music)
                {
                    pair.Value.SetMute(mute);
                }
            }
            PlayerPrefs.Save();
        }

        /// <summary>
        /// A handler for the clip called name, in VOICE when the clip is the language's own voice,
        /// else in FX; Start() on it plays the sound.
        /// </summary>
        public static AudioHandler Play(string name)
        {
            bool voice;
            AudioClip clip = LocalizationManager.GetSound(name, out voice);
            return new AudioHandler()
                .InitClips(new AudioClip[] { clip })
                .Group(voice ? StreamGroup.VOICE : StreamGroup.FX);
        }

        /// <summary>
        /// Plays the clip called name as the music, stopping other music. Music goes on during a
        /// pause. The same clip already playing keeps playing, with the new volume and loop.
        /// </summary>
        public static void PlayMusic(string name, float volume, bool loop)
        {
            AudioClip clip = LocalizationManager.GetSound(name);
            AudioGroup music = groups[StreamGroup.MUSIC];
            foreach (var sound in music.sounds.ToArray())
            {
                if (!sound.IsPlaying())
                {
                    // Its object went with an engine reset; nothing to stop.
                    music.sounds.Remove(sound);
                }
                else if (clip && sound.clip == clip)
                {
                    sound.SetVolume(volume);
                    sound.SetLoop(loop);
                    return;
                }
                else
                {
                    sound.Stop();
                }
            }

            new AudioHandler()
                .InitClips(new AudioClip[] { clip })
                .Group(StreamGroup.MUSIC)
                .Volume(volume)
                .Loop(loop)
                .IgnorePause(true)
                .Start();
        }

        /// <summary>
        /// A sound of clip playing in group, or null.
        /// </summary>
        internal static PlayingSound FindPlaying(StreamGroup group, AudioClip clip)
        {
            foreach (var sound in groups[group].sounds)
            {
                if (sound.clip == clip && sound.IsPlaying())
                {
                    return sound;
                }
            }
            return null;
        }

        internal static void Register(PlayingSound sound)
        {
            var sounds = groups[sound.group].sounds;
            // Sounds whose objects went with an engine reset are dropped here.
            sounds.RemoveAll(old => !old.IsPlaying());
            sounds.Add(sound);
        }

        internal static void Unregister(PlayingSound sound)
        {
            groups[sound.group].sounds.Remove(sound);
        }

        private static void OnPause(bool pause)
        {
            foreach (var group in groups.Values)
            {
                foreach (var sound in group.sounds.ToArray())
                {
                    sound.GamePause(pause);
                }
            }
        }
    }
}
