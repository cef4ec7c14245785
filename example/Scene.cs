/*
 * Rebuilds the game scene from nothing: Load empties the engine, stores each NAME=VALUE argument
 * as a saved preference, then builds the camera, the menus, the inactive templates and the
 * game-manager object, and wires that object's components together field by field. The manager
 * object stays inactive while it is filled in, so its behaviours find every field set when they
 * wake at activation. A zero-second frame then runs their Start. Each private helper creates one
 * named GameObject, placed under a parent when one is given, and adds the component or blank art
 * it needs.
 */
using System;
using System.Globalization;
using System.Linq;
using EnergyBarToolkit;
using UnityEngine;
using UnityEngine.UI;

// The game's scene, built in code as the editor wires it. Art is blank placeholders named for what they show.
public static class Scene
{
	public static void Load(params string[] prefs)
	{
		// Engine.Clear destroys every object, drops pending Starts, updates and coroutines, and
		// resets time, timeScale and the random seed, so Load can run again and draw the same
		// random numbers.
		Player.Forget();
		Engine.Clear();
		GameObjectUtil.KillAll();
		// Splits at the first '=' only, so a value may itself contain '='.
		foreach (string[] pref in prefs.Select(pref => pref.Split('=', 2)))
		{
			// A value with a dot is stored as a float, read in the invariant culture; anything
			// else is stored as an int. A=0.5 stores float 0.5 and B=3 stores int 3, but B=3.0
			// stores a float, which GetInt then reads as 0.
			if (pref[1].Contains('.'))
			{
				PlayerPrefs.SetFloat(pref[0], float.Parse(pref[1], CultureInfo.InvariantCulture));
			}
			else
			{
				PlayerPrefs.SetInt(pref[0], int.Parse(pref[1]));
			}
		}

		// Tagged MainCamera so FindWithTag finds it. At z -10, DestroyOffscreen's viewport point
		// (0, 0, 10) maps to y = (0 - 0.5) * 20 = -10 and z = -10 + 10 = 0.
		Make("MainCamera", null, "MainCamera").AddComponent<Camera>().transform.position = new Vector3(0f, 0f, -10f);
		GameObject messages = Make("MessageCanvas");
		GameObject gameCanvas = Make("GameCanvas");
		GameObject gameOver = Canvas("GameOverMenu", "GAME OVER");
		GameObject shop = Canvas("SpellChangeCanvas", "SPELLS");
		GameObject superPowers = Canvas("SuperPowerCanvas", "SUPER POWERS");

		GameObject explosion = Prefab("Explosion", "Explosion");
		explosion.AddComponent<RecycleGameObject>();
		GameObject jua = Pickup("Jua", "Jua", 10);
		GameObject health = Pickup("Health", "Health", 25);
		health.AddComponent<Renderer>();
		health.AddComponent<HealthMaterials>().materials = new[] { new Material { name = "HealthGlowRed" }, new Material { name = "HealthGlowWhite" } };
		GameObject enemySpawner = Prefab("EnemySpawner", "Untagged");
		// Ten asteroid templates, Asteroid1 to Asteroid10 in order, all sharing the one explosion
		// template.
		enemySpawner.AddComponent<SpawnerEnemies>().prefabs = Enumerable.Range(1, 10).Select(kind => Asteroid(kind, explosion)).ToArray();
		GameObject healthSpawner = Prefab("HealthSpawner", "Untagged");
		// Jua, health and the red, blue and green super-power pickups go in three separate lists.
		// The power spawner below reuses the same Jua template.
		SpawnerPowerandHealth spawnerPowerandHealth = healthSpawner.AddComponent<SpawnerPowerandHealth>();
		spawnerPowerandHealth.powerPrefabs = new[] { jua };
		spawnerPowerandHealth.healthPrefabs = new[] { health };
		spawnerPowerandHealth.superPowerPrefabs = new[] { Pickup("SuperPowerRed", "SuperPowerRed", 0), Pickup("SuperPowerBlue", "SuperPowerBlue", 0), Pickup("SuperPowerGreen", "SuperPowerGreen", 0) };
		GameObject powerSpawner = Prefab("PowerSpawner", "Untagged");
		powerSpawner.AddComponent<Spawner>().prefabs = new[] { jua };

		GameObject managerGo = Make("GameManager", null, "GameManager");
		// Kept inactive while components are added, so none of them wakes before the fields below
		// are set. DebugText's Awake, for one, calls GetComponent on DebugTextGo and HelpTextGo
		// and would throw on nulls.
		managerGo.SetActive(false);
		// SpellChange starts before GameManager, as on a restart: the round's start has the last word on the equipped spells.
		SpellChange spellChange = managerGo.AddComponent<SpellChange>();
		GameManager manager = managerGo.AddComponent<GameManager>();
		managerGo.AddComponent<TimeManager>();
		DebugText debugText = managerGo.AddComponent<DebugText>();
		managerGo.AddComponent<ProcessAds>();

		debugText.DebugTextGo = Ui<Text>("DebugText", messages);
		debugText.HelpTextGo = Ui<Text>("HelpText", messages);

		manager.MainAudio = Make("MainAudio").AddComponent<AudioSource>();
		manager.PauseAudio = Make("PauseAudio").AddComponent<AudioSource>();
		manager.ExtraLifeCanvas = Canvas("ExtraLifeCanvas", "EXTRA LIFE? WATCH AN AD");
		manager.GameCanvasGo = gameCanvas;
		// Ui returns the holder GameObject, so these fields get objects, not the EnergyBar, Text
		// or Image on them.
		manager.playerHealthBarGo = Ui<EnergyBar>("PlayerHealthBar", gameCanvas);
		manager.playerGoldBarGo = Ui<Text>("JuaCount", gameCanvas);
		manager.timerBarGo = Ui<Text>("TimeSurvived", gameCanvas);
		manager.switchWeaponGo = Ui<Image>("SwitchWeapon", gameCanvas);
		manager.bulletsTextGo = Ui<Text>("SpellCount", gameCanvas);
		manager.superPowerRedBarGo = Ui<EnergyBar>("SuperPowerRedBar", gameCanvas);
		manager.superPowerBlueBarGo = Ui<EnergyBar>("SuperPowerBlueBar", gameCanvas);
		// Sprites SwitchWeapon1 to SwitchWeapon10: ten, as many as the spells below.
		manager.switchWeaponSprites = Art("SwitchWeapon", 10);
		manager.bulletRendererColors = new[] { new Color(1f, 1f, 1f), new Color(1f, 0.8f, 0f) };
		manager.emptyGo = Make("Empty");
		manager.GameOverMenuGo = gameOver;
		manager.BestScoreTextGo = Ui<Text>("BestTime", gameOver);
		manager.BestAsteroidTextGo = Ui<Text>("Difficulty", gameOver);
		manager.BestRankTextGo = Ui<Text>("Rank", gameOver);
		manager.BestRankImageGo = Ui<Image>("RankImage", gameOver);
		// Rank1 to Rank9, with textures RankTexture1 to RankTexture9 in the same order.
		manager.Ranks = Art("Rank", 9);
		manager.RanksTexture = Enumerable.Range(1, 9).Select(i => new Texture2D { name = "RankTexture" + i }).ToArray();
		manager.enemySpawner = enemySpawner;
		manager.healthSpawner = healthSpawner;
		manager.powerSpawner = powerSpawner;
		// Ten zero counts, the same length as bulletPrefabs.
		manager.bulletsCount = new int[10];
		// Each name becomes an inactive template of that name, kept in this order: index 0 is
		// NAGA-ASTRA and index 9 is BRAHMA-ASTRA.
		manager.bulletPrefabs = new[] { "NAGA-ASTRA", "VARUNA-ASTRA", "AGNI-ASTRA", "VAJRA-ASTRA", "BHARGAVA-ASTRA", "SUDHARSHANA-CHAKRA", "TRISHUL", "NARASIMHA-ASTRA", "BHAUM-ASTRA", "BRAHMA-ASTRA" }.Select(Spell).ToArray();

		spellChange.juaTexture = new Texture2D { name = "Jua", format = TextureFormat.RGBA32 };
		spellChange.SpellChangeCanvasGo = shop;
		spellChange.SuperPowerCanvasGo = superPowers;
		spellChange.GameCanvas = gameCanvas;
		spellChange.PauseCanvas = Canvas("PauseCanvas", "PAUSED");
		spellChange.SpellTitleTextGo = Ui<Text>("SpellTitle", shop);
		spellChange.SpellImageGo = Ui<Image>("SpellImage", shop);
		spellChange.SpeedBarGo = Ui<EnergyBar>("SpeedBar", shop);
		spellChange.PowerBarGo = Ui<EnergyBar>("PowerBar", shop);
		spellChange.SpeedTextGo = Ui<Text>("SpeedText", shop);
		spellChange.PowerTextGo = Ui<Text>("PowerText", shop);
		spellChange.DescriptionTextGo = Ui<Text>("Description", shop);
		spellChange.SpellCountTextGo = Ui<Text>("Count", shop);
		spellChange.CountCost = Ui<Text>("CountCost", shop);
		spellChange.SpellLockedGo = Picture("SpellLocked", shop);
		spellChange.SpellUnlockedGo = Picture("SpellUnlocked", shop);
		spellChange.EquippedToggleGo = Ui<Toggle>("Equipped", shop);
		spellChange.ForwardArrow = Picture("ForwardArrow", shop);
		spellChange.BackwardArrow = Picture("BackwardArrow", shop);
		// Unlike the asteroid templates it is active, so right after Load it is the only object
		// FindWithTag("Enemy") can return.
		spellChange.TestEnemyGo = Make("TestAsteroid", null, "Enemy");
		// With a count of 1, Art adds no number, so this sprite is named plain Locked. The three
		// diamonds and the Jua reward start out showing it.
		spellChange.lockedSprite = Art("Locked", 1)[0];
		spellChange.GreenLockedGo = Locked("GreenDiamond", superPowers, spellChange.lockedSprite);
		spellChange.RedLockedGo = Locked("RedDiamond", superPowers, spellChange.lockedSprite);
		spellChange.BlueLockedGo = Locked("BlueDiamond", superPowers, spellChange.lockedSprite);
		spellChange.JuaLockedGo = Locked("JuaReward", superPowers, spellChange.lockedSprite);
		// The two social rewards are plain images with no sprite, unlike the four locked ones
		// above.
		spellChange.TwitterLockedGo = Ui<Image>("TwitterReward", superPowers);
		spellChange.FaceBookLockedGo = Ui<Image>("FacebookReward", superPowers);
		spellChange.unlockedSprite = Art("Unlocked", 1)[0];
		spellChange.WeaponSprites = Art("Spell", 10);

		GameObject achievements = Canvas("AchievementsCanvas", "ACHIEVEMENTS");
		// The canvas is already active, so this behaviour's Awake and OnEnable run inside
		// AddComponent, before the fields below are set. Its Start waits for the frame at the end.
		ProcessAcheivementsCanvas acheivementsCanvas = achievements.AddComponent<ProcessAcheivementsCanvas>();
		acheivementsCanvas.acheivedColor = new Color(1f, 0.8f, 0f);
		// Prefix and name run together: Survived1Minute to Survived30Minutes.
		acheivementsCanvas.TimeAcheivements = Texts(achievements, "Survived", new[] { "1Minute", "5Minutes", "10Minutes", "20Minutes", "30Minutes" });
		// Survived50Asteroids to Survived400Asteroids in steps of 50, then Survived500Asteroids:
		// nine texts in all.
		acheivementsCanvas.EnemiesAcheivements = Texts(achievements, "Survived", Enumerable.Range(1, 8).Select(i => i * 50 + "Asteroids").Append("500Asteroids").ToArray());
		acheivementsCanvas.GamesAcheivements = Texts(achievements, "Played", new[] { "1Game", "100Games", "200Games" });
		// UnlockedAsteroid1 to UnlockedAsteroid10, one per asteroid kind.
		acheivementsCanvas.EnemiesUnlocked = Texts(achievements, "Unlocked", Enumerable.Range(1, 10).Select(i => "Asteroid" + i).ToArray());

		// Wakes the manager's five behaviours in the order they were added, each with Awake then
		// OnEnable, and queues their Start in that order.
		managerGo.SetActive(true);
		// A zero-second frame runs every queued Start on active objects, then each Update once
		// with deltaTime 0, then any ready coroutine, so the scene is settled before the first
		// input line.
		Engine.Frame(0f);
	}

	/// <summary>
	/// Each new GameObject adds itself to Engine.Objects. Without a parent it is a root.
	/// </summary>
	private static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.parent = parent?.transform;
		return go;
	}

	// A menu, with the title that tells it on the screen.
	private static GameObject Canvas(string name, string title)
	{
		GameObject go = Make(name);
		// The title is a child named after the menu plus Title, e.g. PauseCanvasTitle.
		Ui<Text>(name + "Title", go).GetComponent<Text>().text = title;
		return go;
	}

	private static GameObject Ui<T>(string name, GameObject parent) where T : Component, new()
	{
		// Under an active parent, the new component wakes at once. The caller gets the holder
		// object back, not the component.
		GameObject go = Make(name, parent);
		go.AddComponent<T>();
		return go;
	}

	private static GameObject Locked(string name, GameObject parent, Sprite locked)
	{
		GameObject go = Ui<Image>(name, parent);
		go.GetComponent<Image>().sprite = locked;
		return go;
	}

	// An image with a blank placeholder named after it.
	private static GameObject Picture(string name, GameObject parent)
	{
		// A count of 1 gives the sprite exactly this name, e.g. ForwardArrow.
		return Locked(name, parent, Art(name, 1)[0]);
	}

	private static GameObject[] Texts(GameObject parent, string prefix, string[] names)
	{
		// One Text child per name, named prefix plus name, in the given order.
		return names.Select(name => Ui<Text>(prefix + name, parent)).ToArray();
	}

	private static Sprite[] Art(string name, int count)
	{
		// Sprite i is named name + i, with no number when count is 1, and is 1 + 0.1i wide and 1
		// high. Art("Asteroid3-", 3) gives Asteroid3-1 to Asteroid3-3, with widths 1.1, 1.2 and
		// 1.3.
		return Enumerable.Range(1, count).Select(i => new Sprite { name = name + (count > 1 ? i.ToString() : ""), bounds = new Bounds { size = new Vector3(1f + i * 0.1f, 1f, 0f) } }).ToArray();
	}

	private static GameObject Prefab(string name, string tag)
	{
		GameObject go = Make(name, null, tag);
		// Switched off before any component is added, so nothing added afterwards wakes, updates
		// or is found by FindWithTag.
		go.SetActive(false);
		return go;
	}

	private static GameObject Pickup(string name, string tag, int power)
	{
		GameObject go = Prefab(name, tag);
		// Every pickup is recyclable and passes its power to DestroyOffscreen.myPower, which also
		// removes it once it is below the camera's view.
		go.AddComponent<RecycleGameObject>();
		go.AddComponent<DestroyOffscreen>().myPower = power;
		return go;
	}

	private static GameObject Asteroid(int kind, GameObject explosion)
	{
		GameObject go = Prefab("Asteroid" + kind, "Enemy");
		go.AddComponent<RecycleGameObject>();
		// Every asteroid gets the explosion template passed in, and its Obstacle gets three
		// sprites.
		go.AddComponent<SetHealth>().ExplosionPrefab = explosion;
		go.AddComponent<Obstacle>().sprites = Art("Asteroid" + kind + "-", 3);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<BoxCollider2D>();
		go.AddComponent<EnergyBarSpawnerUGUI>();
		go.AddComponent<DestroyOffscreen>();
		return go;
	}

	private static GameObject Spell(string name)
	{
		GameObject go = Prefab(name, "Untagged");
		go.AddComponent<EffectSettings>();
		go.AddComponent<RecycleGameObject>();
		return go;
	}
}
