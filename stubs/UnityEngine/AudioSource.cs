// Stand-in for Unity's UnityEngine.AudioSource (engine not available here): plays a clip in unscaled game
// time (times pitch), printing "[audio] Play <clip name>" when it starts; stops at the clip's end unless it
// loops; Pause keeps the position. PlayClipAtPoint plays on a temporary "One shot audio" object that is
// destroyed when the clip ends. Nothing is heard.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute;
        public bool loop;
        public AudioMixerGroup outputAudioMixerGroup;

        [NonSerialized] float pitchValue = 1f;
        [NonSerialized] bool playing;
        [NonSerialized] bool paused;
        [NonSerialized] bool oneShot;
        [NonSerialized] float startTime;  // position when last started or resumed
        [NonSerialized] float startClock; // Time.unscaledTime at that moment

        static readonly List<AudioSource> active = new List<AudioSource>();

        static AudioSource()
        {
            Engine.FrameUpdate += Tick;
            Engine.OnReset += active.Clear;
        }

        public bool isPlaying => playing && !paused;

        public float pitch
        {
            get => pitchValue;
            set
            {
                float t = time;
                pitchValue = value;
                Rebase(t);
            }
        }

        // Playback position in seconds.
        public float time
        {
            get => isPlaying ? startTime + (Time.unscaledTime - startClock) * pitchValue : startTime;
            set => Rebase(value);
        }

        void Rebase(float position)
        {
            startTime = position;
            startClock = Time.unscaledTime;
        }

        // Starts the clip: from the position `time` was set to while stopped, else from the beginning.
        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            Rebase(playing ? 0f : startTime);
            playing = true;
            paused = false;
            if (!active.Contains(this))
            {
                active.Add(this);
            }
            Engine.Print("[audio] Play " + clip.name);
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            Rebase(0f);
        }

        public void Pause()
        {
            if (isPlaying)
            {
                Rebase(time);
                paused = true;
            }
        }

        public void UnPause()
        {
            if (playing && paused)
            {
                paused = false;
                Rebase(startTime);
            }
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            if (clip == null)
            {
                throw new NullReferenceException("PlayClipAtPoint: clip is null");
            }
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.oneShot = true;
            source.Play();
        }

        // Each frame: sources that reached the clip's end loop or stop (a one-shot's object is destroyed).
        static void Tick()
        {
            foreach (AudioSource s in active.ToArray())
            {
                if (s == null || !s.isPlaying)
                {
                    continue;
                }
                float length = s.clip != null ? s.clip.length : 0f;
                float t = s.time;
                if (t < length)
                {
                    continue;
                }
                if (s.loop && length > 0f)
                {
                    s.Rebase(t % length);
                    continue;
                }
                s.Stop();
                if (s.oneShot)
                {
                    Object.Destroy(s.gameObject);
                }
            }
            active.RemoveAll(s => s == null || !s.playing);
        }
    }
}
