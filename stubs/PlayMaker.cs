// Stand-in for PlayMaker (the state-machine host of the EasyTouch actions, not its code): an action belongs to an
// Fsm, which sends its events (logged by name) and resolves the owner's default target.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public enum ActionCategory
	{
		GUIInteraction
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ActionCategoryAttribute : Attribute
	{
		public ActionCategoryAttribute(ActionCategory category)
		{
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string text)
		{
		}
	}

	public class FsmEvent
	{
		public string Name;

		public FsmEvent(string name)
		{
			Name = name;
		}
	}

	public class FsmOwnerDefault
	{
		public GameObject GameObject;
	}

	public class FsmFloat
	{
		public float Value;
	}

	public class FsmVector3
	{
		public Vector3 Value;
	}

	public class FsmGameObject
	{
		public GameObject Value;
	}

	public class Fsm
	{
		public GameObject GameObject;

		public void Event(FsmEvent fsmEvent)
		{
			if (fsmEvent != null)
			{
				Debug.Log("Fsm event: " + fsmEvent.Name);
			}
		}

		public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
		{
			return ownerDefault?.GameObject ?? GameObject;
		}
	}

	public abstract class FsmStateAction
	{
		public Fsm Fsm { get; set; }

		public virtual void Reset()
		{
		}

		public virtual void OnEnter()
		{
		}

		public virtual void OnExit()
		{
		}
	}
}
