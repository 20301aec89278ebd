namespace Spine.Unity.Playables {
    /// <summary>Invoked by a UnityEvent-based SpineEventAsset when an event is triggered.</summary>
    public delegate void SpineEventDelegate(Event e);
}
