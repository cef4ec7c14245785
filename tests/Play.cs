/*
 * A base for scene tests. Each test clears PlayerPrefs, loads the scene with "key=value"
 * preference strings, runs player commands while capturing console output, and then finds game
 * objects by name, tag or component type. All of this works on global state: PlayerPrefs, the
 * loaded scene and the process-wide Console.Out. The assembly attribute therefore turns off
 * parallel test runs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the example's scene: saved preferences, then the player's commands; reads what the game shows.
public abstract class Play
{
	protected static GameManager Start(params string[] prefs)
	{
		// PlayerPrefs persist between tests, so they are cleared first to leave only the
		// preferences passed in.
		PlayerPrefs.DeleteAll();
		Scene.Load(prefs);
		return Manager;
	}

	protected static GameManager Manager
	{
		// The GameManager is looked up again by tag on each access, so it always belongs to the
		// scene loaded most recently.
		get { return GameObject.FindWithTag("GameManager").GetComponent<GameManager>(); }
	}

	protected static SpellChange Shop
	{
		get { return Manager.GetComponent<SpellChange>(); }
	}

	// Runs the commands and returns what was logged meanwhile.
	protected static string Do(params string[] commands)
	{
		return Logged(() => Array.ForEach(commands, Player.Run));
	}

	protected static string Logged(Action action)
	{
		// Console.Out is process-wide, so the previous writer is saved here.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			action();
		}
		finally
		{
			// The saved writer is put back even if the action throws; in that case the exception
			// propagates and the captured text is lost.
			Console.SetOut(console);
		}
		return log.ToString();
	}

	protected static GameObject Find(string name)
	{
		// First throws if no object has this name; if several share it, the first one in
		// Engine.Objects wins.
		return Engine.Objects.First(go => go.name == name);
	}

	protected static string Shown(string name)
	{
		return Find(name).GetComponent<Text>().text;
	}

	protected static T[] All<T>() where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType<T>();
	}

	protected static SpawnerEnemies Spawner(int id)
	{
		// Single throws unless exactly one spawner has this myID.
		return All<SpawnerEnemies>().Single(spawner => spawner.myID == id);
	}

	protected static EffectSettings[] Spells()
	{
		// Objects without EffectSettings give null, which ?. turns into a null Target, so only
		// spells that are aimed at something are kept.
		return Engine.Objects.Select(go => go.GetComponent<EffectSettings>()).Where(spell => spell?.Target != null).ToArray();
	}

	protected static string Sprite(string name)
	{
		return Find(name).GetComponent<Image>().sprite.name;
	}
}
