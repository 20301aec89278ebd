// Stand-in for Unity's UnityEngine.Renderer, SpriteRenderer, MeshRenderer, TextMesh and ParticleSystem
// (engine not available here): data holders for what would be drawn (sorting, colour, text); a particle
// system only remembers whether it is playing. Nothing is drawn.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public sealed class ParticleSystem : Component
    {
        [NonSerialized] bool playing;

        public bool isPlaying => playing;

        public void Play() => playing = true;

        public void Stop() => playing = false;
    }
}
