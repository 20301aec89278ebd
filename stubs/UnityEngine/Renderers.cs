// Stand-in for Unity's UnityEngine.Renderer, SpriteRenderer, MeshRenderer, TextMesh and ParticleSystem
// (engine not available here): data holders for what would be drawn (sorting, colour, text); a particle
// system's Play/Stop do nothing. Nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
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
    }

    public sealed class ParticleSystem : Component
    {
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
