// Stand-in for Unity's UnityEngine.Audio.AudioMixerGroup (engine not available here): a named mixer
// group an AudioSource can route to; no mixing is modelled.
namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }
}
