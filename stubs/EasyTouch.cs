// Stand-in for EasyTouch (touch gestures, not its code): the events the game and its PlayMaker actions subscribe to.
// Where the real library turns fingers into gestures, the host's input raises them with Raise.
using System;
using UnityEngine;

public class EasyTouch
{
	public enum SwipeDirection
	{
		Up,
		UpLeft,
		UpRight,
		Down,
		DownLeft,
		DownRight,
		Left,
		Right
	}

	// Raised through Raise, by name.
#pragma warning disable CS0067
	public static event Action<Gesture> On_TouchDown;
	public static event Action<Gesture> On_TouchUp;
	public static event Action<Gesture> On_Swipe;
	public static event Action<Gesture> On_SwipeEnd;
	public static event Action<Gesture> On_Swipe2Fingers;
	public static event Action<Gesture> On_SwipeEnd2Fingers;
	public static event Action<Gesture> On_DragStart;
	public static event Action<Gesture> On_Drag;
	public static event Action<Gesture> On_DragEnd;
	public static event Action<Gesture> On_DragStart2Fingers;
	public static event Action<Gesture> On_Drag2Fingers;
	public static event Action<Gesture> On_DragEnd2Fingers;
	public static event Action<Gesture> On_LongTapStart;
	public static event Action<Gesture> On_LongTap;
	public static event Action<Gesture> On_LongTapEnd;
	public static event Action<Gesture> On_LongTapStart2Fingers;
	public static event Action<Gesture> On_LongTap2Fingers;
	public static event Action<Gesture> On_LongTapEnd2Fingers;
	public static event Action<Gesture> On_PinchIn;
	public static event Action<Gesture> On_PinchOut;
	public static event Action<Gesture> On_PinchEnd;
#pragma warning restore CS0067

	public static Camera GetCamera(int index)
	{
		return GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
	}

	// The host's input: raises the event of that name (On_TouchDown, On_PinchIn, ...) with the gesture.
	public static void Raise(string eventName, Gesture gesture)
	{
		var field = typeof(EasyTouch).GetField(eventName, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
		if (field == null)
		{
			throw new ArgumentException("No EasyTouch event " + eventName);
		}
		(field.GetValue(null) as Action<Gesture>)?.Invoke(gesture);
	}
}

public class Gesture
{
	public GameObject pickedObject;

	public bool isOverGui;

	public GameObject pickedUIElement;

	public Vector2 position;

	public EasyTouch.SwipeDirection swipe;

	public float twoFingerDistance;

	public float deltaPinch;

	public Vector3 GetTouchToWorldPoint(float z)
	{
		return EasyTouch.GetCamera(0).ScreenToWorldPoint(new Vector3(position.x, position.y, z));
	}
}
