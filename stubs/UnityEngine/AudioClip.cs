// Stand-in for Unity's UnityEngine.AudioClip (engine not available here): the clip's format and length,
// read from a WAV file's header (LoadWav, used by Resources) or given to Create; no samples are kept.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency == 0 ? 0f : (float)samples / frequency;

        AudioClip()
        {
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }

        // A PCM WAV file: channels and rate from the "fmt " chunk, sample frames from the "data" chunk size.
        internal static AudioClip LoadWav(string path)
        {
            using BinaryReader r = new BinaryReader(File.OpenRead(path));
            if (Encoding.ASCII.GetString(r.ReadBytes(4)) != "RIFF")
            {
                throw new InvalidDataException("Not a WAV file: " + path);
            }
            r.ReadInt32();
            if (Encoding.ASCII.GetString(r.ReadBytes(4)) != "WAVE")
            {
                throw new InvalidDataException("Not a WAV file: " + path);
            }
            int ch = 0, rate = 0, blockAlign = 0;
            while (r.BaseStream.Position + 8 <= r.BaseStream.Length)
            {
                string id = Encoding.ASCII.GetString(r.ReadBytes(4));
                int size = r.ReadInt32();
                long next = r.BaseStream.Position + size + (size & 1);
                if (id == "fmt ")
                {
                    r.ReadInt16();
                    ch = r.ReadInt16();
                    rate = r.ReadInt32();
                    r.ReadInt32();
                    blockAlign = r.ReadInt16();
                }
                else if (id == "data")
                {
                    if (blockAlign == 0)
                    {
                        break;
                    }
                    long bytes = Math.Min(size, r.BaseStream.Length - r.BaseStream.Position);
                    return Create(Path.GetFileNameWithoutExtension(path), (int)(bytes / blockAlign), ch, rate, false);
                }
                r.BaseStream.Position = next;
            }
            throw new InvalidDataException("WAV file without fmt/data chunks: " + path);
        }
    }
}
