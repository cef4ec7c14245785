/*
 * Turns EasyTouch swipe callbacks into PlayMaker events while the state is active. OnEnter
 * attaches one handler, chosen by finger count and by the selected gesture phase, and OnExit
 * detaches all four. Each handler reads the gesture's swipe direction and sends the matching one
 * of eight FSM events.
 */
using System;
using HutongGames.PlayMaker;

[Tooltip("Allows the user to assign an action based on Pinch movement.")]
[ActionCategory(ActionCategory.GUIInteraction)]
public class easyTouchSwipe : FsmStateAction
{
	public enum Gestures
	{
		OnSwipe,
		OnSwipeEnd
	}
	
	public enum Fingers
	{
		SingleFinger,
		TwoFinger
	}

	[Tooltip("Number of Fingers touching the display simultaneously")]
	public  Fingers finger;

	[Tooltip("Type of touch gesture")]
	public Gestures gestures;

	[Tooltip("Event to launch on Swipe Left")]
	public FsmEvent Left;

	[Tooltip("Event to launch on Swipe Right")]
	public FsmEvent Right;

	[Tooltip("Event to launch on Swipe Up")]
	public FsmEvent Up;

	[Tooltip("Event to launch on Swipe UpLeft")]
	public FsmEvent UpLeft;

	[Tooltip("Event to launch on Swipe UpRight")]
	public FsmEvent UpRight;

	[Tooltip("Event to launch on Swipe DownLeft")]
	public FsmEvent DownLeft;

	[Tooltip("Event to launch on Swipe DownRight")]
	public FsmEvent DownRight;

	[Tooltip("Event to launch on Swipe Down")]
	public FsmEvent Down;

	public override void OnEnter()
	{
		subscribeEvent();
	}

	public override void OnExit()
	{
		unsubscribeEvent();
	}


	/// <summary>
	/// Exactly one of the four handlers is attached for each finger and gestures pair; for example,
	/// TwoFinger with OnSwipeEnd hooks only On_SwipeEnd2Fingers. Both settings are read here at
	/// entry, so changing them while the state is active has no effect until the next entry.
	/// </summary>
	void subscribeEvent()
	{ switch (finger)
		{
		case Fingers.SingleFinger:
			switch (gestures) {
			case Gestures.OnSwipe:
				EasyTouch.On_Swipe += HandleOn_Swipe;
				break;
			case Gestures.OnSwipeEnd:
				EasyTouch.On_SwipeEnd += HandleOn_SwipeEnd;
				break;
			}
			break;
		case Fingers.TwoFinger:
			switch (gestures) {
			case Gestures.OnSwipe:
				EasyTouch.On_Swipe2Fingers += HandleOn_Swipe2Fingers;
				break;
			case Gestures.OnSwipeEnd:
				EasyTouch.On_SwipeEnd2Fingers += HandleOn_SwipeEnd2Fingers;
				break;
			}
			break;
		}
		

	}

	/// <summary>
	/// The eight tests are independent ifs, but swipe holds a single value, so at most one event is
	/// sent per callback. Any direction outside these eight sends nothing. The other three handlers
	/// share this exact mapping and differ only in which EasyTouch event calls them.
	/// </summary>
	void HandleOn_SwipeEnd2Fingers (Gesture gesture)
	{
		if (gesture.swipe == EasyTouch.SwipeDirection.Up)
		{
			Fsm.Event(Up);
		}
		
		if (gesture.swipe == EasyTouch.SwipeDirection.UpLeft)
		{
			Fsm.Event(UpLeft);
		}
		
		if (gesture.swipe == EasyTouch.SwipeDirection.UpRight)
		{
			Fsm.Event(UpRight);
		}
		
		if (gesture.swipe == EasyTouch.SwipeDirection.Down)
		{
			Fsm.Event(Down);
		}
		
		if (gesture.swipe == EasyTouch.SwipeDirection.DownLeft)
		{
			Fsm.Event(DownLeft);
		}
		
		if (gesture.swipe == EasyTouch.SwipeDirection.DownRight)
		{
			Fsm.Event(DownRight);
		}
		
		if (gesture.swipe == EasyTouch.SwipeDirection.Left)
		{
			Fsm.Event(Left);
		}
		
		if (gesture.swipe == EasyTouch.SwipeDirection.Right)
		{
			Fsm.Event(Right);
		}
	}

	/// <summary>
	/// Same direction-to-event mapping, fed by On_Swipe2Fingers.
	/// </summary>
	void HandleOn_Swipe2Fingers (Gesture gesture)
	{
		if (gesture.swipe == EasyTouch.SwipeDirection.Up)
		{
			Fsm.Event(Up);
		}
		
		if (gesture.swipe == EasyTouch.SwipeDirection.UpLeft)
		{
			Fsm.Event(UpLeft);
		}
		
		if (gesture.swipe == EasyTouch.SwipeDirection.UpRight)
		{
			Fsm.Event(UpRight);
		}
		
		if (gesture.swipe == EasyTouch.SwipeDirection.Down)
		{
			Fsm.Event(Down);
		}
		
		if (gesture.swipe == EasyTouch.SwipeDirection.DownLeft)
		{
			Fsm.Event(DownLeft);
		}
		
		if (gesture.swipe == EasyTouch.SwipeDirection.DownRight)
		{
			Fsm.Event(DownRight);
		}
		
		if (gesture.swipe == EasyTouch.SwipeDirection.Left)
		{
			Fsm.Event(Left);
		}
		
		if (gesture.swipe == EasyTouch.SwipeDirection.Right)
		{
			Fsm.Event(Right);
		}
	
	}

	/// <summary>
	/// Same mapping, fed by the single-finger On_SwipeEnd event.
	/// </summary>
	void HandleOn_SwipeEnd (Gesture gesture)
	{
		if (gesture.swipe == EasyTouch.SwipeDirection.Up)
		{
			Fsm.Event(Up);
		}
		
		if (gesture.swipe == EasyTouch.SwipeDirection.UpLeft)
		{
			Fsm.Event(UpLeft);
		}
		
		if (gesture.swipe == EasyTouch.SwipeDirection.UpRight)
		{
			Fsm.Event(UpRight);
		}
		
		if (gesture.swipe == EasyTouch.SwipeDirection.Down)
		{
			Fsm.Event(Down);
		}
		
		if (gesture.swipe == EasyTouch.SwipeDirection.DownLeft)
		{
			Fsm.Event(DownLeft);
		}
		
		if (gesture.swipe == EasyTouch.SwipeDirection.DownRight)
		{
			Fsm.Event(DownRight);
		}
		
		if (gesture.swipe == EasyTouch.SwipeDirection.Left)
		{
			Fsm.Event(Left);
		}
		
		if (gesture.swipe == EasyTouch.SwipeDirection.Right)
		{
			Fsm.Event(Right);
		}
	}

	/// <summary>
	/// Same mapping, fed by On_Swipe. It is attached when gestures is OnSwipe and finger is
	/// SingleFinger.
	/// </summary>
	void HandleOn_Swipe(Gesture gesture)
	{
		if (gesture.swipe == EasyTouch.SwipeDirection.Up)
		{
			Fsm.Event(Up);
		}
		
		if (gesture.swipe == EasyTouch.SwipeDirection.UpLeft)
		{
			Fsm.Event(UpLeft);
		}
		
		if (gesture.swipe == EasyTouch.SwipeDirection.UpRight)
		{
			Fsm.Event(UpRight);
		}
		
		if (gesture.swipe == EasyTouch.SwipeDirection.Down)
		{
			Fsm.Event(Down);
		}
		
		if (gesture.swipe == EasyTouch.SwipeDirection.DownLeft)
		{
			Fsm.Event(DownLeft);
		}
		
		if (gesture.swipe == EasyTouch.SwipeDirection.DownRight)
		{
			Fsm.Event(DownRight);
		}
		
		if (gesture.swipe == EasyTouch.SwipeDirection.Left)
		{
			Fsm.Event(Left);
		}
		
		if (gesture.swipe == EasyTouch.SwipeDirection.Right)
		{
			Fsm.Event(Right);
		}
	}

	/// <summary>
	/// Removes all four handlers whatever was chosen at entry. Removing one that was never added
	/// changes nothing, so the choice does not need to be remembered.
	/// </summary>
	void unsubscribeEvent()
	{
		EasyTouch.On_Swipe -= HandleOn_Swipe;
		EasyTouch.On_SwipeEnd -= HandleOn_SwipeEnd;
		EasyTouch.On_Swipe2Fingers -= HandleOn_Swipe2Fingers;
		EasyTouch.On_SwipeEnd2Fingers -= HandleOn_SwipeEnd2Fingers;
	}

	/// <summary>
	/// Clears only the eight direction events. finger and gestures keep their values.
	/// </summary>
	public override void Reset ()
	{
		Up = null;
		Down = null;
		Left = null;
		Right = null;
		UpLeft = null;
		UpRight = null;
		DownLeft = null;
		DownRight = null;
	}
}
