using UnityEngine;

/// <summary>
/// One playing clip on an object of its own. It raises start when the clip starts; at the clip's
/// end it raises complete, then destroy, and removes itself; when its AudioSource is stopped from
/// outside it raises destroy with the position reached and removes itself. A paused source is
/// left alone.
/// </summary>
public class SoundTrack : MonoBehaviour
{
    public event ProcessingSound start_action;
    public event CompleteSound complete_action;
    public event DestroySound destroy_action;

    public AudioSource AudioSrc { get; private set; }

    private AudioClip clip;
    private float delay;
    private int loops;
    private bool started;
    private bool finished;
    private float lastTime;

    /// <summary>
    /// Plays clip at volume and pitch after delay seconds, then loops more times.
    /// </summary>
    public static SoundTrack PlaySound(AudioClip clip, float volume, float pitch, float delay, int loops)
    {
        GameObject go = new GameObject("SoundTrack " + clip.name);
        SoundTrack track = go.AddComponent<SoundTrack>();
        track.AudioSrc = go.AddComponent<AudioSource>();
        track.AudioSrc.clip = clip;
        track.AudioSrc.volume = volume;
        track.AudioSrc.pitch = pitch;
        track.clip = clip;
        track.delay = delay;
        track.loops = loops;
        if (delay <= 0f)
        {
            track.Begin();
        }
        return track;
    }

    /// <summary>
    /// Moves playback to time seconds into the clip.
    /// </summary>
    public void setTimePosition(float time)
    {
        AudioSrc.time = time;
        lastTime = time;
    }

    void Begin()
    {
        started = true;
        AudioSrc.Play();
        if (start_action != null)
        {
            start_action(this);
        }
    }

    void Update()
    {
        if (finished)
        {
            return;
        }
        if (!started)
        {
            delay -= Time.deltaTime;
            if (delay <= 0f)
            {
                Begin();
            }
            return;
        }
        if (AudioSrc.isPlaying)
        {
            lastTime = AudioSrc.time;
            return;
        }
        // A stopped or finished source is back at 0 (or at the end); a paused one keeps its place.
        float time = AudioSrc.time;
        bool atEnd = time >= clip.length || lastTime >= clip.length - Mathf.Max(0.1f, 2f * Time.unscaledDeltaTime);
        if (!atEnd && time > 0f)
        {
            return;
        }
        if (atEnd && loops > 0)
        {
            loops--;
            lastTime = 0f;
            AudioSrc.time = 0f;
            AudioSrc.Play();
            return;
        }
        Finish(atEnd, atEnd ? clip.length : lastTime);
    }

    void Finish(bool atEnd, float offset)
    {
        finished = true;
        if (atEnd && complete_action != null)
        {
            complete_action(this, offset);
        }
        if (destroy_action != null)
        {
            destroy_action(this, atEnd, offset, clip);
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Removed another way (a scene change): still reports destroy, so the queue that holds the
    /// track lets it go.
    /// </summary>
    void OnDestroy()
    {
        if (!finished)
        {
            finished = true;
            if (destroy_action != null)
            {
                destroy_action(this, false, lastTime, clip);
            }
        }
    }
}
