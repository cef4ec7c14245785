/*
 * Turns each input line into one action on the running scene. Run takes the first word as the
 * command and every later word holding '=' as a field assignment. Taps and gestures become Gesture
 * objects raised through EasyTouch. Presses become SendMessage calls. fsm builds a state action by
 * type name, ties it to an Fsm owned by a Box object and keeps it in a shared list. Show prints
 * the screen and those actions' variables, and Forget exits and empties the list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;

// The player's input, one command a line (see README), and what the screen shows.
public static class Player
{
	/// <summary>
	/// Actions entered by fsm, in entry order; Show prints their variables and Forget ends them.
	/// </summary>
	private static readonly List<FsmStateAction> actions = new List<FsmStateAction>();

	public static void Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// For "gesture On_Drag Box position=540,960" the only field is position=540,960, while
		// words keeps every word in place.
		string[] fields = words.Skip(1).Where(word => word.Contains('=')).ToArray();
		switch (words.FirstOrDefault())
		{
			case "wait":
				// Seconds become rounded frames at 30 per second, so "wait 3.1" steps 93 frames of
				// 1/30 s each.
				for (int i = 0; i < Math.Round(Parse<float>(words[1]) * 30f); i++)
				{
					Engine.Frame(1f / 30f);
				}
				break;
			case "tap":
				Gesture gesture = Touch(words[1]);
				EasyTouch.Raise("On_TouchDown", gesture);
				EasyTouch.Raise("On_TouchUp", gesture);
				break;
			case "gesture":
				// The target is the first later word without '=', so it may come before or after
				// the fields.
				EasyTouch.Raise(words[1], Set(Touch(words.Skip(2).FirstOrDefault(word => !word.Contains('='))), fields));
				break;
			case "fsm":
				Enter(words[1], fields);
				break;
			case "press":
				string[] receiver = words[1].Split('.');
				string method = receiver.Last();
				// "press Enemy.ReduceHealth 20" sends ReduceHealth with int 20 to the first object
				// tagged Enemy; without a dot the GameManager tag is used.
				GameObject target = GameObject.FindWithTag(receiver.Length > 1 ? receiver[0] : "GameManager");
				target.SendMessage(method, words.Length > 2 ? Value(words[2]) : null);
				if (method == "ProcessPauseButton" || method == "ProcessResumeButton")
				{
					// The pause and resume buttons' editor wiring also opens and closes the pause menu.
					target.GetComponent<SpellChange>()?.PauseCanvas.SetActive(method == "ProcessPauseButton");
				}
				break;
			case "fall":
				// A point a tenth of the view below the bottom edge, 10 units in front of the
				// camera; each DestroyOffscreen object keeps its x and drops to that y at z 0.
				Vector3 bottom = GameObject.FindWithTag("MainCamera").GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0.5f, -0.1f, 10f));
				foreach (DestroyOffscreen falling in UnityEngine.Object.FindObjectsOfType<DestroyOffscreen>())
				{
					falling.transform.position = new Vector3(falling.transform.position.x, bottom.y, 0f);
				}
				break;
			case "show":
				Show();
				break;
			case null:
				break;
			default:
				Console.WriteLine("Commands: wait S, tap WHAT, gesture EVENT [WHAT] [field=value ...], fsm ACTION [field=value ...], press [TAG.]METHOD [ARG], fall, show");
				break;
		}
	}

	// Ends the entered actions, as leaving their state does.
	public static void Forget()
	{
		actions.ForEach(action => action.OnExit());
		actions.Clear();
	}

	// X,Y is a point of the screen; the name of an image of the GUI touches it; else a tag picks its first active object.
	private static Gesture Touch(string what)
	{
		Gesture gesture = new Gesture();
		GameObject element = Engine.Objects.FirstOrDefault(go => go.name == what && go.GetComponent<Image>() != null);
		// Tested before the image name, so "360,960" is always read as the point (360, 960).
		if (what?.Contains(',') == true)
		{
			gesture.position = Parse<Vector2>(what);
		}
		else if (element != null)
		{
			gesture.isOverGui = true;
			gesture.pickedUIElement = element;
		}
		else
		{
			gesture.pickedObject = GameObject.FindWithTag(what);
		}
		return gesture;
	}

	private static void Enter(string name, string[] fields)
	{
		// First throws when no type has the name, and Program prints that as an error; the type
		// needs a public parameterless constructor.
		FsmStateAction action = (FsmStateAction)Activator.CreateInstance(typeof(GameManager).Assembly.GetTypes().First(type => type.Name == name));
		action.Reset();
		GameObject box = GameObject.FindWithTag("Box");
		if (box == null)
		{
			box = new GameObject("Box");
			box.tag = "Box";
			box.AddComponent<Rigidbody>();
		}
		// A fresh Fsm owned by the Box, so owner-default targets resolve to the Box.
		action.Fsm = new Fsm { GameObject = box };
		foreach (FieldInfo field in action.GetType().GetFields())
		{
			if (field.FieldType == typeof(FsmEvent))
			{
				// Named after its field, so Fsm.Event logs for example "Fsm event:
				// sendEventOnDragEnd".
				field.SetValue(action, new FsmEvent(field.Name));
			}
			else if (field.FieldType.Namespace == typeof(Fsm).Namespace && field.FieldType.IsClass && field.GetValue(action) == null)
			{
				// Null PlayMaker variable fields get empty instances so the action can use their
				// Value.
				field.SetValue(action, Activator.CreateInstance(field.FieldType));
			}
		}
		// Command fields go on after these defaults so they win, and OnEnter runs only once they
		// are set.
		actions.Add(Set(action, fields));
		action.OnEnter();
	}

	private static T Set<T>(T target, string[] fields)
	{
		// Splits at the first '=' only; an unknown field name gives null info, and SetValue then
		// throws.
		foreach (string[] field in fields.Select(field => field.Split('=', 2)))
		{
			FieldInfo info = target.GetType().GetField(field[0]);
			info.SetValue(target, Parse(info.FieldType, field[1]));
		}
		return target;
	}

	private static T Parse<T>(string text)
	{
		return (T)Parse(typeof(T), text);
	}

	private static object Parse(Type type, string text)
	{
		if (type.IsEnum)
		{
			return Enum.Parse(type, text);
		}
		if (type == typeof(Vector2))
		{
			float[] xy = text.Split(',').Select(Parse<float>).ToArray();
			return new Vector2(xy[0], xy[1]);
		}
		// Invariant culture reads "2.5" the same on any machine.
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	private static object Value(string text)
	{
		// Int first, then bool, else the text itself: "2" gives 2 and "true" gives true.
		if (int.TryParse(text, out int i))
		{
			return i;
		}
		return bool.TryParse(text, out bool b) ? b : text;
	}

	private static void Show()
	{
		GameObject[] shown = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).ToArray();
		foreach (GameObject go in shown)
		{
			Text text = go.GetComponent<Text>();
			// Empty texts are skipped unless bold; line breaks print as " | ", and a non-white
			// color or an alpha other than 1 (" hidden") is appended.
			if (text != null && (!string.IsNullOrEmpty(text.text) || text.fontStyle == FontStyle.Bold))
			{
				Console.WriteLine("{0}: \"{1}\"{2}{3}{4}", go.name, text.text?.Replace("\n", " | "), text.fontStyle == FontStyle.Bold ? " bold" : "",
					text.color.Equals(new Color(1f, 1f, 1f)) ? "" : " " + text.color, text.canvasRenderer.GetAlpha() == 1f ? "" : " hidden");
			}
			if (go.GetComponent<Image>() != null)
			{
				Console.WriteLine("{0}: {1}", go.name, go.GetComponent<Image>().sprite);
			}
			if (go.GetComponent<Toggle>() != null)
			{
				Console.WriteLine("{0}: {1}", go.name, go.GetComponent<Toggle>().isOn ? "on" : "off");
			}
			if (go.GetComponent<EnergyBar>() != null)
			{
				Console.WriteLine("{0}: {1}", go.name, go.GetComponent<EnergyBar>().valueCurrent);
			}
		}
		foreach (EffectSettings spell in Engine.Objects.Select(go => go.GetComponent<EffectSettings>()).Where(spell => spell?.Target != null))
		{
			Console.WriteLine("spell {0} at {1}, speed {2}{3}", spell.gameObject.name, spell.Target.name, spell.MoveSpeed, spell.IsHomingMove ? ", homing" : "");
		}
		Console.WriteLine("in play: " + string.Join(", ", shown.GroupBy(go => go.tag).Where(g => g.Key != "Untagged").Select(g => g.Key + " " + g.Count())));
		Console.WriteLine("time scale: " + Time.timeScale);
		foreach (FsmStateAction action in actions)
		{
			// Only fields whose type has a Value field, such as FsmFloat, are printed; a null
			// variable prints empty.
			foreach (FieldInfo field in action.GetType().GetFields().Where(field => field.FieldType.GetField("Value") != null))
			{
				object variable = field.GetValue(action);
				Console.WriteLine("{0}.{1}: {2}", action.GetType().Name, field.Name, variable?.GetType().GetField("Value").GetValue(variable));
			}
		}
	}
}
