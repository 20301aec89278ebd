/*
 * Plays sound clips one after another through static queues. The AudioClip list holds the clip now
 * playing at its head and the clips waiting behind it; the SoundTrack list holds the tracks that
 * have actually started. A request starts playback at once only when the clip queue is empty, and
 * otherwise it just appends. When a track is destroyed at the end of its sound, soundDestroyEvent
 * removes it and starts the next queued clip. The destroy event also records the clip and offset
 * that ResumeAll restarts from.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundEffectsController : MonoBehaviour {

	/// <summary>
	/// This is the latest track started by StartNextSound, and IsThisClipEnded compares against it.
	/// </summary>
	public static SoundTrack soundTrackNOW;
	//--------------
	public static List<SoundTrack> list_PlayQueue_SoundTrack = new List<SoundTrack>();
	public static List<AudioClip> list_PlayQueue = new List<AudioClip>();
	public List<AudioClip> playing;

    static AudioClip lastClip;
    static float offsetTime;

	void Update () {

		if (Input.GetKeyDown (KeyCode.Q)) {
			StopAll ();
		}

		if (Input.GetKeyDown (KeyCode.Z)) {
			PlayerPrefs.DeleteAll();
		}

		if (Input.GetKeyDown (KeyCode.F)) {
			OBTAVEL.SceneLoader.SwitchToScene (OBTAVEL.Scenes.Scene5_1, OBTAVEL.SceneLoader.TransitionMethod.Default, -1, UnityEngine.SceneManagement.LoadSceneMode.Single);
		}

		// This shares the static queue's reference rather than copying it, so the public field
		// shows the live queue.
		playing = list_PlayQueue;
	}





    
	void Awake ()
	{


	}

	public static int Play_By_Name_Delayed (string _name)
	{
		AudioClip audioClip = SelectSingle (_name);
		if (audioClip != null) {
			// The head of the queue is the clip that is playing, so an empty queue means this clip
			// starts now. Otherwise it waits for soundDestroyEvent.
			if (list_PlayQueue.Count == 0) {
				StartNextSound (0, audioClip);
			}
			list_PlayQueue.Add (audioClip);
		}
		if (audioClip != null) {
			// The clip's hash code is the handle that callers pass to IsThisClipEnded, and 0 means
			// no clip was found.
			return audioClip.GetHashCode ();
		}
		return 0;
	}

	public static int Play_By_Name_Delayed (string _name, bool isStrongNameEqual)
	{

        Debug.Log("PlayByNameDelayed: " + _name);
		AudioClip audioClip = SelectSingle (_name);
		if (audioClip == null) {
			Debug.Log ("No clip!");
		}
	
		if (audioClip != null) {
			if (list_PlayQueue.Count == 0) {
				StartNextSound (0, audioClip);
			}
			list_PlayQueue.Add (audioClip);
		}

		if (audioClip != null) {
			return audioClip.GetHashCode ();
		}
		return 0;
	}

	public static int StopAnd_Play_By_Name_Once (string _name)
	{
		StopAll ();


		AudioClip audioClip = SelectSingle (_name);
		if (audioClip != null) {
			// The clip starts without being added to the clip queue. When it ends,
			// soundDestroyEvent finds nothing queued after it.
			StartNextSound (0, audioClip);
		}

		if (audioClip != null) {
			return audioClip.GetHashCode ();
		}
		return 0;
	}

	public static int StopAnd_Play_By_Name_Random(string[] _name, bool isStrongNameEqual)
	{
		StopAll ();

		// The int overload of Random.Range excludes the upper bound, so it picks an index from 0
		// to Length - 1.
		string name = _name[Random.Range(0, _name.Length)];


		return Play_By_Name_Delayed(name, true);
	}

	public static int Play_By_Name_Random(string[] _name, bool isStrongNameEqual)
	{
		string name = _name[Random.Range(0, _name.Length)];


		return Play_By_Name_Delayed(name, true);
	}

	public static void StopAll ()
	{
		// Stops every started track and empties both lists, so nothing queued starts afterwards.
		foreach (SoundTrack s in list_PlayQueue_SoundTrack) {
			s.AudioSrc.Stop ();
		}
		list_PlayQueue_SoundTrack.Clear ();
		list_PlayQueue.Clear ();
	}

	public static void PauseAll ()
	{
		// Pausing leaves both lists as they are, so the queue order survives.
		foreach (SoundTrack s in list_PlayQueue_SoundTrack) {
			s.AudioSrc.Pause ();
		}
	}

    public static void ResumeAll ()
    {
        if (lastClip != null)
        {

            // Restarts the clip saved by the last destroy event from its saved offset. The clip is
            // not put back into the clip queue.
            StartNextSound(offsetTime, lastClip);
        }
    }

    static void StartNextSound(float timePosition, AudioClip _clip)
    {



		// Volume is 1 only when sounds are enabled and 0 otherwise. A muted clip still plays and
		// still moves the queue along.
		float muteVolume = 0f;
		if (GameSettings.IsSoundsEnabled()) {
			muteVolume = 1;
		}
			
		SoundTrack soundTrack = SoundTrack.PlaySound (_clip, muteVolume, 1f, 0f, 0);
		
		list_PlayQueue_SoundTrack.Add (soundTrack);
        
		soundTrackNOW = soundTrack;
		// The handlers are attached after PlaySound returns. Only the destroy handler does any
		// work, so it alone drives the queue.
		soundTrack.start_action += soundStartEvent;
		soundTrack.complete_action += soundCompleteEvent;
		soundTrack.destroy_action += soundDestroyEvent;

        // The track seeks only for a positive offset; 0 plays from the start.
        if (timePosition > 0)
        {
            soundTrack.setTimePosition(timePosition);
        }

    }

	static void soundStartEvent (SoundTrack track)
	{
	}

    static ProcessingSound processingSoundHandler;
	static void soundProcessEvent (SoundTrack track)
	{
	}

    static CompleteSound completeSoundHandler;
	static void soundCompleteEvent (SoundTrack track, float offset)
	{
	}

    static DestroySound destroySoundHandler;
	/// <summary>
	/// Saves clip and offset for ResumeAll and drops the track from both lists; a clip that ended
	/// starts the next one waiting in the queue.
	/// </summary>
	static void soundDestroyEvent (SoundTrack track, bool atEndOfSound, float offset, AudioClip _clip)
	{
		Debug.Log ("Sound Destroy event! " + offset);
		if (atEndOfSound == true) {
		}

        lastClip = _clip;
        offsetTime = offset;
        list_PlayQueue.Remove(_clip);
		list_PlayQueue_SoundTrack.Remove (track);
		// Only a natural end advances the queue. The finished clip was at index 0 and was removed
		// above, so index 0 is now the next waiting clip.
		if (atEndOfSound && list_PlayQueue.Count > 0) {
			StartNextSound (0, list_PlayQueue [0]);
		}
	}



	public static bool IsThisClipEnded(int _hashForCheck)
	{
		if (soundTrackNOW == null)
			return false;
		// Returns true when the latest started track holds the clip whose hash matches the handle,
		// and false when no track has started.
		if (soundTrackNOW.AudioSrc.clip .GetHashCode().Equals(_hashForCheck))
		{
			return true;
		}

		return false;
	}








	private static AudioClip SelectSingle (string _name)
	{
		// Callers treat a null result as "not found" and return 0.
		return OBTAVEL.LocalizationManager.GetSound(_name);
	}

}
