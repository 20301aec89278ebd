/*
 * Adds per-touch tracking state to BaseFinger: timing, previous position, tap count, touch phase,
 * and the gesture and swipe direction last recognised.
 */
using UnityEngine;

public class Finger : BaseFinger {

	public float    startTimeAction ;
	public Vector2	oldPosition;	
	public int		tapCount;
	public TouchPhase phase;
	
	public EasyTouch.GestureType gesture 		= EasyTouch.GestureType.None;
	public EasyTouch.SwipeDirection oldSwipeType = EasyTouch.SwipeDirection.None;

	
}
