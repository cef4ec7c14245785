/*
 * Tests the game's parts one at a time: the achievements screen, ad fallbacks, recording,
 * spawners, pickups, the object pool, asteroid damage, slow motion and the PlayMaker EasyTouch
 * actions. Most tests start a game from NAME=VALUE preferences and drive it with input commands.
 * The PlayMaker tests enter an action with fsm, raise gestures with gesture and read stored
 * variables back with show.
 */
using System.Linq;
using EnergyBarToolkit;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class PartsTests : Play
{
	[Fact]
	public void Job20_AchievementsScreen()
	{
		// 400.5 s is between 5 and 10 minutes, 150 games between 100 and 200, and 100 survived
		// asteroids between 100 and 150, so each achievement splits at those numbers.
		Start("MediumBestTime=400.5", "GamesCount=150", "BestSurvival=100", "EnemiesUnlocked=3");
		string[] achieved = { "Survived1Minute", "Survived5Minutes", "Survived50Asteroids", "Survived100Asteroids", "Played1Game", "Played100Games", "UnlockedAsteroid1", "UnlockedAsteroid3" };
		string[] not = { "Survived10Minutes", "Survived150Asteroids", "Played200Games", "UnlockedAsteroid4" };
		// Earned achievements are bold and gold, (1, 0.8, 0).
		Assert.All(achieved, name => Assert.Equal((FontStyle.Bold, new Color(1f, 0.8f, 0f)), (Find(name).GetComponent<Text>().fontStyle, Find(name).GetComponent<Text>().color)));
		Assert.All(not, name => Assert.Equal(FontStyle.Normal, Find(name).GetComponent<Text>().fontStyle));
	}

	[Fact]
	public void Job21_Ads()
	{
		Assert.Contains("Session started.", Logged(() => Start()));
		// Rewarded videos go to Chartboost every time and mark completion.
		Assert.Contains("Chartboost: showing rewarded video", Logged(() => ProcessAds.ShowRewardedVideo()));
		Assert.True(ProcessAds.rewardedVideoCompleted);
		Assert.Contains("Chartboost: showing rewarded video", Logged(() => ProcessAds.ShowRewardedVideo()));
		Assert.Contains("Unity Ads", Logged(ProcessAds.showVideo));
		// Fullscreen ads go first to Chartboost, then to Unity Ads.
		Assert.Contains("Chartboost: showing interstitial", Logged(ProcessAds.ShowFullScreen));
		Assert.Contains("Unity Ads", Logged(ProcessAds.ShowFullScreen));
		// With Unity Ads unsupported, fullscreen falls back to RevMob, whose callback reaches the
		// game as "Ad displayed.".
		Advertisement.isSupported = false;
		try
		{
			string log = Logged(ProcessAds.ShowFullScreen);
			Assert.Contains("RevMob: showing fullscreen ad", log);
			Assert.Contains("Ad displayed.", log);
		}
		finally
		{
			// Advertisement.isSupported is static, so it is restored for later tests.
			Advertisement.isSupported = true;
		}
	}

	[Fact]
	public void Job22_Recording()
	{
		GameManager game = Start("DIFICULTY=2");
		// Recording starts with the game, pauses and resumes with it, and stops at death with EASY
		// and 00:01.
		Assert.True(Everyplay.IsRecording());
		Do("press ProcessPauseButton");
		Assert.Equal((false, true), (Everyplay.IsRecording(), Everyplay.IsPaused()));
		Do("press ProcessResumeButton");
		Assert.Equal((true, false), (Everyplay.IsRecording(), Everyplay.IsPaused()));
		Do("wait 1");
		game.playerHealth = 0;
		Assert.Contains("recording stopped, [DIFFICULTY, EASY], [elapsedTime, 00:01]", Do("wait 0.1"));
		Assert.False(Everyplay.IsRecording());
	}

	[Fact]
	public void Job23_AsteroidSpawning()
	{
		Start("DIFICULTY=0");
		Do("wait 3.1");
		// On hard the first three asteroids come from the outer and middle spawners, at -4.5, 0
		// and 4.5.
		Assert.Equal(new[] { -4.5f, 0f, 4.5f }, GameObject.FindGameObjectsWithTag("Enemy").Select(enemy => (float)System.Math.Round(enemy.transform.position.x, 2)).OrderBy(x => x));
		Assert.All(GameObject.FindGameObjectsWithTag("Enemy"), enemy => Assert.Equal("Asteroid1", enemy.name));
		Do("wait 80");
		// After 80 s spawner 2 has unlocked a second type, 20 enemies after the first.
		Assert.Equal((2, 20), (Spawner(2).enemiesUnlocked, Spawner(2).enemiesCountB4Unlock));
		Assert.Contains(GameObject.FindGameObjectsWithTag("Enemy"), enemy => enemy.name == "Asteroid2");
		// Assert.All runs the lambda on each spawner, which switches every enemy spawner off.
		Assert.All(All<SpawnerEnemies>(), spawner => spawner.active = false);
		int spawned = Spawner(1).totalEnemiesSpawned;
		Do("wait 20");
		Assert.Equal(spawned, Spawner(1).totalEnemiesSpawned);
	}

	[Fact]
	public void EasySpawnersOneAndThreeTakeTurns()
	{
		Start("DIFICULTY=2");
		string turns = "";
		// 1800 steps of 0.04 s cover 72 s; each step records 1 or 3 when the difference between
		// those spawners' counts moves, and nothing when both or neither spawn.
		for (int frame = 0; frame < 1800; frame++)
		{
			int before = Spawner(1).totalEnemiesSpawned - Spawner(3).totalEnemiesSpawned;
			Do("wait 0.04");
			int after = Spawner(1).totalEnemiesSpawned - Spawner(3).totalEnemiesSpawned;
			turns += after > before ? "1" : after < before ? "3" : "";
		}
		Assert.True(turns.Length > 6);
		// No repeated digit means the two spawners always alternate.
		Assert.DoesNotContain("11", turns);
		Assert.DoesNotContain("33", turns);
	}

	[Fact]
	public void Job24_PickupSpawning()
	{
		Start("DIFICULTY=0");
		SpawnerPowerandHealth spawner = All<SpawnerPowerandHealth>()[0];
		// Set to 5 here, after 9 s there are 4 health pickups and at least one Jua.
		spawner.powerPer3Health = 5;
		Do("wait 9");
		Assert.Equal(4, GameObject.FindGameObjectsWithTag("Health").Length);
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Jua"));
		for (int drop = 0; drop < 4; drop++)
		{
			spawner.superPower = true;
			Do("wait 2.1");
		}
		// Four forced drops give only red or blue powers, and the fifth forced drop gives green.
		Assert.Equal(4, GameObject.FindGameObjectsWithTag("SuperPowerRed").Length + GameObject.FindGameObjectsWithTag("SuperPowerBlue").Length);
		Assert.Empty(GameObject.FindGameObjectsWithTag("SuperPowerGreen"));
		spawner.superPower = true;
		Do("wait 2.1");
		Assert.Single(GameObject.FindGameObjectsWithTag("SuperPowerGreen"));
	}
	[Fact]
	public void Job25_PoolReusesAnObjectRestarted()
	{
		Start("DIFICULTY=1");
		GameObject prefab = All<SpawnerEnemies>()[0].prefabs[0];
		GameObject asteroid = GameObjectUtil.Instantiate(prefab, Vector3.zero);
		Do("wait 0.1");
		asteroid.GetComponent<SetHealth>().ReduceHealth(20);
		EnergyBar bar = asteroid.GetComponent<EnergyBarSpawnerUGUI>().instance.GetComponent<EnergyBar>();
		// 20 damage on medium takes the asteroid's bar from 100 to 70.
		Assert.Equal(70, bar.valueCurrent);
		GameObjectUtil.Destroy(asteroid);
		Assert.False(asteroid.activeSelf);

		// After Destroy only deactivates it, instantiating the same prefab returns that same
		// object, restarted at the new position with a full bar.
		Assert.Same(asteroid, GameObjectUtil.Instantiate(prefab, new Vector3(1f, 2f, 0f)));
		Assert.True(asteroid.activeSelf);
		Assert.Equal(100, bar.valueCurrent);
		Assert.Equal(2f, asteroid.transform.position.y);
		Sprite sprite = asteroid.GetComponent<SpriteRenderer>().sprite;
		Assert.Contains(sprite, prefab.GetComponent<Obstacle>().sprites);
		// A restarted asteroid picks one of its prefab's sprites and sizes its collider to it.
		Assert.Equal(sprite.bounds.size.x, asteroid.GetComponent<BoxCollider2D>().size.x);
	}

	[Fact]
	public void PoolShutsPausesAndForgets()
	{
		Start("DIFICULTY=1");
		Do("wait 3.1");
		GameObject explosion = GameObjectUtil.Instantiate(All<SetHealth>()[0].ExplosionPrefab, Vector3.zero);
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		// Pause deactivates the explosion, while enemies keep activeSelf but are no longer found
		// by tag.
		GameObjectUtil.Pause();
		Assert.Equal((false, true), (explosion.activeSelf, enemies[0].activeSelf));
		Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
		GameObjectUtil.Resume();
		Assert.Equal(enemies, GameObject.FindGameObjectsWithTag("Enemy"));
		GameObjectUtil.DestroyAll();
		Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
		// After KillAll, instantiating makes a new object instead of reusing one.
		GameObjectUtil.KillAll();
		Assert.DoesNotContain(GameObjectUtil.Instantiate(All<SpawnerEnemies>()[0].prefabs[0], Vector3.zero), enemies);
	}

	[Fact]
	public void Job26_AsteroidDamage()
	{
		GameManager game = Start("DIFICULTY=1");
		Do("wait 3.1", "press Enemy.ReduceHealth 20");
		GameObject asteroid = GameObject.FindWithTag("Enemy");
		Assert.Equal(70, Bar(asteroid));
		// Super power 2 raises damage: 20 more takes the bar from 70 to 10, and 5 then destroys
		// the asteroid with one explosion.
		Do("press ProcessSuperPower 2", "press Enemy.ReduceHealth 20");
		Assert.Equal(10, Bar(asteroid));
		Do("press Enemy.ReduceHealth 5");
		Assert.False(asteroid.activeSelf);
		Assert.Single(GameObject.FindGameObjectsWithTag("Explosion"));
		Assert.Equal(100, game.playerHealth);
		// fall moves both remaining objects below the screen, and each costs 33 health on medium,
		// leaving 34.
		Do("fall", "wait 0.04");
		Assert.Equal(100 - 2 * 33, game.playerHealth);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
	}

	[Theory]
	[InlineData(2, 60, 88)]
	[InlineData(0, 80, 74)]
	public void DamageAndEscapeByDifficulty(int dificulty, int bar, int health)
	{
		GameManager game = Start("DIFICULTY=" + dificulty);
		Do("wait 3.1", "press Enemy.ReduceHealth 20");
		GameObject asteroid = GameObject.FindWithTag("Enemy");
		Assert.Equal(bar, Bar(asteroid));
		asteroid.transform.position = new Vector3(0f, -11f, 0f);
		Do("wait 0.04");
		// One escaped asteroid costs 12 health on easy and 26 on hard, and 20 damage takes 40 or
		// 20 off its bar.
		Assert.Equal(health, game.playerHealth);
	}

	private static int Bar(GameObject asteroid)
	{
		// The bar belongs to the child object the spawner made, not to the asteroid.
		return asteroid.GetComponent<EnergyBarSpawnerUGUI>().instance.GetComponent<EnergyBar>().valueCurrent;
	}

	[Fact]
	public void Job27_SlowMotion()
	{
		Start();
		TimeManager timeManager = Manager.GetComponent<TimeManager>();
		// ManipulateTime eases toward the new scale: nothing changes at once, it is partway after
		// 0.5 s and at 0.5 after 3 more seconds.
		timeManager.ManipulateTime(0.5f, 1f);
		Assert.Equal(1f, Time.timeScale);
		Do("wait 0.5");
		Assert.InRange(Time.timeScale, 0.51f, 0.99f);
		Do("wait 3");
		Assert.Equal(0.5f, Time.timeScale);
		// From a stopped game it starts at 0.1 and then rises to 1.
		Time.timeScale = 0f;
		timeManager.ManipulateTime(1f, 1f);
		Assert.Equal(0.1f, Time.timeScale);
		Do("wait 10");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void Job28_PlayMakerDrag()
	{
		Start();
		// Dragging from the screen center to 540,960 moves the box 180 px right, 2.81 units, to y
		// 5; the box is kinematic during the drag.
		Do("fsm EasyTouchDrag", "gesture On_DragStart Box position=360,640", "gesture On_Drag Box position=540,960");
		GameObject box = GameObject.FindWithTag("Box");
		Assert.True(box.GetComponent<Rigidbody>().isKinematic);
		Assert.Equal((2.81f, 5f), ((float)System.Math.Round(box.transform.position.x, 2), box.transform.position.y));
		// Drag end sends the event named after the field and makes the box non-kinematic again.
		Assert.Equal("Fsm event: sendEventOnDragEnd", Do("gesture On_DragEnd Box").Trim());
		Assert.False(box.GetComponent<Rigidbody>().isKinematic);
		string shown = Do("show");
		Assert.Contains("EasyTouchDrag.NewPosition: (2.81, 5.00, 0.00)", shown);
		Assert.Contains("EasyTouchDrag.storeDraggedObjectAs: Box", shown);
	}

	// The finger starts 2.81 left of the box, which keeps that offset as it follows the finger, at its own depth.
	[Theory]
	[InlineData("")]
	[InlineData(" reverseAxis=true")]
	[InlineData(" specifyDraggableObject=true reverseAxis=true")]
	public void DragWithTwoFingers(string fields)
	{
		Start();
		Do("fsm EasyTouchDrag finger=DoubleFinger" + fields, "gesture On_DragStart2Fingers Box position=180,640", "gesture On_Drag2Fingers Box position=540,960");
		Vector3 box = GameObject.FindWithTag("Box").transform.position;
		// Each of the three field sets leaves the box at the same place.
		Assert.Equal((5.62f, 5f, 0f), ((float)System.Math.Round(box.x, 2), box.y, box.z));
	}

	[Fact]
	public void DragOnlyTheGivenObject()
	{
		Start();
		// With specifyDraggableObject on, dragging the camera neither moves it nor sends an event.
		Do("fsm EasyTouchDrag specifyDraggableObject=true", "gesture On_DragStart MainCamera position=360,640", "gesture On_Drag MainCamera position=0,0");
		Assert.Empty(Do("gesture On_DragEnd MainCamera"));
		Assert.Equal(0f, GameObject.FindWithTag("MainCamera").transform.position.x);
		Do("gesture On_DragStart Box position=360,640", "gesture On_Drag Box position=180,640");
		// The box still drags: 180 px left is -2.81.
		Assert.Equal(-2.81f, (float)System.Math.Round(GameObject.FindWithTag("Box").transform.position.x, 2));
	}

	[Fact]
	public void Job29_PlayMakerLongTap()
	{
		Start();
		Do("wait 3.1");
		// A two-finger long tap end on an asteroid sends sendEvent and stores the touched object.
		Assert.Equal("Fsm event: sendEvent", Do("fsm EasyTouchLongTap finger=DoubleFinger gestures=OnLongTapEnd", "gesture On_LongTapEnd2Fingers Enemy").Trim());
		Assert.Contains("EasyTouchLongTap.StoreTouchedObjectAs: Asteroid1", Do("show"));
		// A second action bound to its own target ignores the asteroid but fires on the Box.
		Do("fsm EasyTouchLongTap specificTargetGameObject=true");
		Assert.Empty(Do("gesture On_LongTapStart Enemy"));
		Assert.Equal("Fsm event: sendEvent", Do("gesture On_LongTapStart Box").Trim());
	}

	[Fact]
	public void Job30_PlayMakerPinch()
	{
		Start();
		// Set to OnPinchOut, only the pinch out sends the event and stores 120 and 4.
		Assert.Equal("Fsm event: sendEvent", Do("fsm EasyTouchPinch gestures=OnPinchOut", "gesture On_PinchIn twoFingerDistance=80", "gesture On_PinchOut twoFingerDistance=120 deltaPinch=4").Trim());
		string shown = Do("show");
		Assert.Contains("EasyTouchPinch.SaveTwoFingerDist: 120", shown);
		Assert.Contains("EasyTouchPinch.SaveDeltaPinch: 4", shown);
	}

	[Theory]
	[InlineData("SingleFinger", "OnSwipe", "On_Swipe")]
	[InlineData("SingleFinger", "OnSwipeEnd", "On_SwipeEnd")]
	[InlineData("TwoFinger", "OnSwipe", "On_Swipe2Fingers")]
	[InlineData("TwoFinger", "OnSwipeEnd", "On_SwipeEnd2Fingers")]
	public void Job31_PlayMakerSwipe(string finger, string gestures, string gesture)
	{
		Start();
		Do("fsm easyTouchSwipe finger=" + finger + " gestures=" + gestures);
		// Every swipe direction sends the event of the same name, for both fingers and both
		// phases.
		foreach (string direction in System.Enum.GetNames(typeof(EasyTouch.SwipeDirection)))
		{
			Assert.Equal("Fsm event: " + direction, Do("gesture " + gesture + " swipe=" + direction).Trim());
		}
	}
}
