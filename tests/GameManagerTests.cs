/*
 * Plays whole rounds of the game manager and checks fields, shown text, logs and saved
 * preferences. Each test starts a game from NAME=VALUE preferences and drives it with the input
 * commands wait, tap and press. Across the tests DIFICULTY=2 shows as EASY, 1 as MEDIUM and 0 as
 * HARD.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameManagerTests : Play
{
	[Fact]
	public void Job01_RoundStart()
	{
		// DIFICULTY=2 is easy, which sets eDificulty.
		GameManager game = Start("DIFICULTY=2");
		Assert.True(game.eDificulty);
		// On easy every enemy spawner waits 6 to 10 s and has level 0.
		Assert.All(All<SpawnerEnemies>(), spawner => Assert.Equal((6f, 10f, 0), (spawner.delayRange.x, spawner.delayRange.y, spawner.myDificulty)));
		Assert.Equal((10f, 15f), (All<Spawner>()[0].delayRange.x, All<Spawner>()[0].delayRange.y));
		// A first game starts the four spells at 500, 500, 200 and 100, with only the first two
		// equipped.
		Assert.Equal(new[] { 500, 500, 200, 100 }, game.bulletsCount.Take(4));
		Assert.Equal(new[] { true, true, false }, Shop.equippedWeapons.Take(3));
		Component[] spawners = All<SpawnerEnemies>().Concat<Component>(All<SpawnerPowerandHealth>()).Concat(All<Spawner>()).ToArray();
		// The five spawners stand 2.25 apart from -4.5 to 4.5, all at y 10.
		Assert.Equal(new[] { -4.5f, -2.25f, 0f, 2.25f, 4.5f }, spawners.Select(spawner => spawner.transform.position.x).OrderBy(x => x).Select(x => (float)System.Math.Round(x, 2)));
		Assert.All(spawners, spawner => Assert.Equal(10f, spawner.transform.position.y));
		// 3.1 s is enough for the first asteroid to appear.
		Do("wait 3.1");
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Enemy"));
	}

	[Theory]
	[InlineData(2, "EasyBestTime", 6f, 0)]
	[InlineData(1, "MediumBestTime", 6f, 1)]
	[InlineData(0, "HardBestTime", 4f, 2)]
	public void DifficultySetsDelaysAndTheBestTimeShown(int dificulty, string bestTime, float delay, int level)
	{
		// Each difficulty reads its own best-time key, and the enemy delay range is always 4 s
		// wide.
		GameManager game = Start("GamesCount=1", "GoldRemains=600", "DIFICULTY=" + dificulty, bestTime + "=75.5");
		Assert.All(All<SpawnerEnemies>(), spawner => Assert.Equal((delay, delay + 4f, level), (spawner.delayRange.x, spawner.delayRange.y, spawner.myDificulty)));
		game.playerHealth = 0;
		// Health 0, then a frame, the extra life refused, and a frame, reaches the game-over
		// screen; 75.5 s shows as 01:15.
		Do("wait 0.1", "press ProcessExtraLifeCancelButton", "wait 0.1");
		Assert.Equal("BEST TIME:      01:15", Shown("BestTime"));
	}

	[Fact]
	public void LaterGamesLoadTheSavedProgress()
	{
		// GamesCount=3 marks a later game, so saved gold, counts and the equipped spell are loaded
		// instead of the first-game values.
		GameManager game = Start("GamesCount=3", "GoldRemains=6000", "BulletsUnlocked=6", "BulletsCount5=300", "Equipped5=1", "EquippedWeaponID=5", "EnemiesUnlocked=3");
		Assert.Equal((6000, 300, 5, 6), (game.playerGold, game.bulletsCount[5], game.currBullet, game.bulletsUnlocked));
		Assert.Equal(new[] { false, false, false, false, false, true }, Shop.equippedWeapons.Take(6));
		Assert.All(All<SpawnerEnemies>(), spawner => Assert.Equal((3, 6), (spawner.enemiesUnlocked, spawner.useEnemies)));
		// BulletsUnlocked=6 unlocks spells 0 to 5, so index 5 is unlocked and 6 is not.
		Assert.True(Shop.spellInfo[5].SpellUnlocked);
		Assert.False(Shop.spellInfo[6].SpellUnlocked);
	}

	[Fact]
	public void ShortOfJuaAndCountsRefillsTheFirstSpells()
	{
		// With 499 gold the first two spells refill to 200 and get equipped; spell 3 keeps its
		// saved 199 and spell 2 has no saved count.
		GameManager game = Start("GamesCount=3", "GoldRemains=499", "BulletsUnlocked=4", "BulletsCount3=199");
		Assert.Equal(new[] { 200, 200, 0, 199 }, game.bulletsCount.Take(4));
		Assert.True(Shop.equippedWeapons[0] && Shop.equippedWeapons[1]);
		// At exactly 500 gold nothing is refilled.
		game = Start("GamesCount=3", "GoldRemains=500");
		Assert.Equal(new[] { 0, 0 }, game.bulletsCount.Take(2));
	}

	[Fact]
	public void Job02_HudEachFrame()
	{
		GameManager game = Start("DIFICULTY=0");
		game.playerGold = 70;
		game.playerHealth = 60;
		// After 2.5 s the timer shows whole seconds, "00:02".
		Do("wait 2.5");
		Assert.Equal(("00:02", "70", "500", "Spell1"), (Shown("TimeSurvived"), Shown("JuaCount"), Shown("SpellCount"), Sprite("SwitchWeapon")));
		Assert.Equal(60, Find("PlayerHealthBar").GetComponent<EnergyBar>().valueCurrent);
		// DIFICULTY=0 is shown as HARD.
		Assert.Equal("DIFFICULTY:   HARD", Shown("DebugText"));
		Assert.StartsWith("Top Left Corner", Shown("HelpText"));
		// The help text moves on after 3 more seconds.
		Do("wait 3");
		Assert.StartsWith("Top Right Corner", Shown("HelpText"));
		// Unlocking a second enemy type on spawner 2 announces it on the next frame.
		Spawner(2).enemiesUnlocked = 2;
		Do("wait 0.1");
		Assert.Equal("Unleashing --- BANA-SURA", Shown("DebugText"));
	}

	[Fact]
	public void Job03_CastByTapping()
	{
		GameManager game = Start("DIFICULTY=1");
		// Three casts, at an asteroid, a screen point and the camera, take 500 down to 497.
		Do("wait 3.1", "tap Enemy", "tap 360,960", "tap MainCamera");
		Assert.Equal(497, game.bulletsCount[0]);
		EffectSettings[] spells = Spells();
		// A point tap targets the object named Empty, which is moved to the tapped place at y 5.
		Assert.Equal(new[] { GameObject.FindWithTag("Enemy"), Find("Empty"), Find("MainCamera") }, spells.Select(spell => spell.Target));
		// Only the cast at an enemy homes.
		Assert.Equal(new[] { true, false, false }, spells.Select(spell => spell.IsHomingMove));
		// Medium speeds spells up 1.3 times: 8 becomes 10.4.
		Assert.All(spells, spell => Assert.Equal(8f * 1.3f, spell.MoveSpeed, 3));
		Assert.Equal(5f, Find("Empty").transform.position.y);
		game.bulletsCount[0] = 0;
		// With no count left, tapping an enemy casts nothing, so the three earlier spells remain.
		Do("tap Enemy");
		Assert.Equal(3, Spells().Length);
		Do("tap MainCamera");
		Assert.Equal("Dry Spell...", Shown("DebugText"));
		// A point tap when dry adds a hint to buy counts.
		Do("tap 100,100");
		Assert.StartsWith("Dry Spell...\nBuy Counts", Shown("DebugText"));
	}

	[Theory]
	[InlineData(2, false, 1.6f)]
	[InlineData(0, false, 1f)]
	[InlineData(0, true, 2f)]
	public void SpellSpeedByDifficultyAndBluePower(int dificulty, bool blue, float factor)
	{
		GameManager game = Start("DIFICULTY=" + dificulty);
		game.superPowerBlueEnabled = blue;
		Do("tap 360,640");
		// Spell speed is 8 times 1.6 on easy, 1 on hard, or 2 on hard with the blue power, giving
		// 16.
		Assert.Equal(8f * factor, Spells()[0].MoveSpeed, 3);
	}

	[Fact]
	public void Job04_CollectByTapping()
	{
		GameManager game = Start("DIFICULTY=1");
		SpawnerPowerandHealth spawner = All<SpawnerPowerandHealth>()[0];
		GameObject health = GameObjectUtil.Instantiate(spawner.healthPrefabs[0], new Vector3(1f, 1f, 0f));
		GameObjectUtil.Instantiate(spawner.powerPrefabs[0], new Vector3(1f, 1f, 0f));
		foreach (GameObject superPower in spawner.superPowerPrefabs)
		{
			GameObjectUtil.Instantiate(superPower, new Vector3(1f, 1f, 0f));
		}
		game.playerHealth = 90;
		// Health is capped: 90 plus a health pickup gives 100, and the pickup is deactivated.
		Do("tap Health");
		Assert.Equal(100, game.playerHealth);
		Assert.False(health.activeSelf);
		game.playerHealth = 20;
		// From health 20 the four pickups leave 70 health and 10 gold on medium, with red and blue
		// powers on.
		Do("tap SuperPowerGreen", "tap Jua", "tap SuperPowerRed", "tap SuperPowerBlue");
		Assert.Equal((70, 10), (game.playerHealth, game.playerGold));
		Assert.True(game.superPowerRedEnabled && game.superPowerBlueEnabled);
		Do("wait 2.05");
		// After 2.05 s the red bar has dropped to 90.
		Assert.Equal(90, Find("SuperPowerRedBar").GetComponent<EnergyBar>().valueCurrent);
		GameObjectUtil.Instantiate(spawner.superPowerPrefabs[0], new Vector3(1f, 1f, 0f));
		// A second red pickup shows 90 again 2.05 s later, as after the first.
		Do("tap SuperPowerRed", "wait 2.05");
		Assert.Equal(90, Find("SuperPowerRedBar").GetComponent<EnergyBar>().valueCurrent);
		// After 20 more seconds both powers are off, the blue bar is hidden and no pickup is left
		// at x 1.
		Do("wait 20");
		Assert.False(game.superPowerRedEnabled || game.superPowerBlueEnabled);
		Assert.False(Find("SuperPowerBlueBar").activeSelf);
		Assert.DoesNotContain(All<DestroyOffscreen>(), pickup => pickup.transform.position.x == 1f);
	}

	[Theory]
	[InlineData(2, 5)]
	[InlineData(0, 15)]
	public void JuaByDifficulty(int dificulty, int gold)
	{
		GameManager game = Start("DIFICULTY=" + dificulty);
		GameObjectUtil.Instantiate(All<SpawnerPowerandHealth>()[0].powerPrefabs[0], Vector3.zero);
		Do("tap Jua");
		// One Jua is worth 5 gold on easy and 15 on hard, against 10 on medium.
		Assert.Equal(gold, game.playerGold);
	}

	[Fact]
	public void Job05_SwitchSpell()
	{
		GameManager game = Start();
		// With two spells equipped, switching goes 0, 1, 0, and the count text takes the current
		// spell's color.
		Do("tap SwitchWeapon");
		Assert.Equal((1, "Spell2", "500"), (game.currBullet, Sprite("SwitchWeapon"), Shown("SpellCount")));
		Assert.Equal(game.bulletRendererColors[1], Find("SpellCount").GetComponent<Text>().color);
		Do("tap SwitchWeapon");
		Assert.Equal(0, game.currBullet);
		Assert.Equal(game.bulletRendererColors[0], Find("SpellCount").GetComponent<Text>().color);
		// With only spell 0 equipped, switching stays on 0 and shows a message.
		game = Start("GamesCount=1", "GoldRemains=600", "Equipped0=1");
		Do("tap SwitchWeapon");
		Assert.Equal(0, game.currBullet);
		Assert.StartsWith("No Other Spell is equipped", Shown("DebugText"));
	}

	[Fact]
	public void Job06_RanksAndAchievements()
	{
		GameManager game = Start("DIFICULTY=1");
		// Past 100 spawned on medium, the 100 and 200 asteroid achievements are both logged while
		// the text names only 100.
		Spawner(2).totalEnemiesSpawned = 101;
		string log = Do("wait 0.1");
		Assert.StartsWith("Acheivement: Survived 100 Asteroids", Shown("DebugText"));
		Assert.Contains("achievement 100asteroids unlocked", log);
		Assert.Contains("achievement 200asteroids unlocked", log);
		// The same step cuts the delays of spawners 1 and 2 to 5 s.
		Assert.Equal((5f, 5f), (Spawner(2).delayRange.x, Spawner(1).delayRange.x));
		Do("wait 2.1");
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("SuperPowerRed").Concat(GameObject.FindGameObjectsWithTag("SuperPowerBlue")));
		// At about one minute the minute achievement shows, and spawner 1 uses six enemy types.
		Do("wait 58");
		Assert.Equal("Acheivement: Survived 1 Minute\nFIRST CONTACT", Shown("DebugText"));
		Assert.Equal(6, Spawner(1).useEnemies);
		game.playerHealth = 0;
		Do("wait 0.1", "press ProcessExtraLifeCancelButton", "wait 0.1");
		// These counts rank the player VENUS, with the second rank image.
		Assert.Equal(("RANK:         VENUS\n         Goddess of Love", "Rank2"), (Shown("Rank"), Sprite("RankImage")));
	}

	[Fact]
	public void RanksComeOnlyPastEachThreshold()
	{
		Start("DIFICULTY=0");
		// 50 spawned on hard brings no rank message.
		Spawner(1).totalEnemiesSpawned = 50;
		Do("wait 0.5");
		Assert.Equal("DIFFICULTY:   HARD", Shown("DebugText"));
		Spawner(1).totalEnemiesSpawned = 501;
		// On hard the 500 message shows but no achievement is logged.
		Assert.DoesNotContain("achievement", Do("wait 0.5"));
		Assert.StartsWith("Acheivement: Survived 500 Asteroids\nZEUS", Shown("DebugText"));
		Do("wait 3.1");
		// The message clears within 3.1 s.
		Assert.Equal("", Shown("DebugText"));
	}

	[Fact]
	public void Job07_PauseAndResume()
	{
		GameManager game = Start();
		// While paused, 10 s of waiting leaves the timer at 00:03, with time scale 0.
		Do("wait 3.1", "press ProcessPauseButton", "wait 10");
		Assert.Equal((0f, true, "00:03"), (Time.timeScale, game.gamePaused, Shown("TimeSurvived")));
		Assert.All(All<SpawnerEnemies>(), spawner => Assert.False(spawner.active));
		// Paused enemies are not found by tag, and the pause audio replaces the main audio.
		Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
		Assert.Equal((false, true, "PAUSED"), (game.MainAudio.isPlaying, game.PauseAudio.isPlaying, Shown("PauseCanvasTitle")));
		Assert.True(Find("PauseCanvas").activeSelf);
		Do("press ProcessResumeButton");
		Assert.Equal((1f, false, false), (Time.timeScale, game.gamePaused, Find("PauseCanvas").activeSelf));
		Assert.All(All<SpawnerEnemies>(), spawner => Assert.True(spawner.active));
		// Resuming brings back the three enemies spawned before the pause.
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Enemy").Length);
		Assert.Equal((true, false), (game.MainAudio.isPlaying, game.PauseAudio.isPlaying));
	}

	[Fact]
	public void Job08_DeathAndExtraLife()
	{
		GameManager game = Start("DIFICULTY=1");
		// Health 9 counts as death on medium: the next frame offers an extra life with time
		// stopped, not game over.
		game.playerHealth = 9;
		Do("wait 0.1");
		Assert.Equal((true, 0f, false), (Find("ExtraLifeCanvas").activeSelf, Time.timeScale, game.gameOver));
		// Accepting plays a Unity Ads video, then health is 100 and time runs again.
		Assert.Contains("Unity Ads", Do("press ProcessExtraLifeOKButton"));
		Assert.Equal((false, 100, 1f), (Find("ExtraLifeCanvas").activeSelf, game.playerHealth, Time.timeScale));
		// The extra life is offered once, so the second death ends the game.
		game.playerHealth = 9;
		Do("wait 0.1");
		Assert.True(game.gameOver);
		// On hard, refusing ends the game and hides the offer.
		game = Start("DIFICULTY=0");
		game.playerHealth = 9;
		Do("wait 0.1", "press ProcessExtraLifeCancelButton", "wait 0.1");
		Assert.True(game.gameOver);
		Assert.False(Find("ExtraLifeCanvas").activeSelf);
	}

	[Fact]
	public void EasyEndsAtOnceWithoutExtraLife()
	{
		// Easy ends the game at once with no offer.
		GameManager game = Start("DIFICULTY=2");
		game.playerHealth = 9;
		Do("wait 0.1");
		Assert.Equal((true, false), (game.gameOver, Find("ExtraLifeCanvas").activeSelf));
	}

	[Fact]
	public void Job09_GameOver()
	{
		GameManager game = Start("DIFICULTY=1", "GamesCount=1", "GoldRemains=700", "MediumBestTime=1.5");
		Do("wait 2.5");
		game.playerHealth = 0;
		// After 2.5 s the score submitted is 25, and recording stops with the difficulty and
		// elapsed time attached.
		string log = Do("wait 0.1", "press ProcessExtraLifeCancelButton", "wait 0.1");
		Assert.True(Time.timeScale < 1f);
		Assert.Contains("Game services: score 25", log);
		Assert.Contains("recording stopped, [DIFFICULTY, MEDIUM], [elapsedTime, 00:02]", log);
		// 2.5 s beats the saved 1.5 s, so it becomes the medium best time.
		Assert.InRange(PlayerPrefs.GetFloat("MediumBestTime"), 2.5f, 2.7f);
		// GamesCount goes from 1 to 2, gold stays 700 and the equipped spell is saved as 0.
		Assert.Equal((2, 700, 0), (PlayerPrefs.GetInt("GamesCount"), PlayerPrefs.GetInt("GoldRemains"), PlayerPrefs.GetInt("EquippedWeaponID")));
		Assert.Equal(("BEST TIME:      00:02", "DIFFICULTY:     MEDIUM", "Rank1"), (Shown("BestTime"), Shown("Difficulty"), Sprite("RankImage")));
		Assert.StartsWith("RANK:         HERMES", Shown("Rank"));
		Assert.True(Find("GameOverMenu").activeSelf);
		Assert.False(Find("GameCanvas").activeSelf);
		Do("wait 1.5");
		// The best-time text has faded out within 1.5 s.
		Assert.Equal(0f, Find("BestTime").GetComponent<Text>().canvasRenderer.GetAlpha());
		Do("wait 10");
		// The slowdown after game over ends at time scale 0.
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void Job10_Restart()
	{
		GameManager game = Start("DIFICULTY=2");
		Do("wait 3.1", "tap Enemy");
		game.playerHealth = 0;
		// Restart resets health, time scale and flags, and clears spells, enemies and menus.
		Do("wait 2", "press ProcessRestartButton", "wait 0.04");
		Assert.Equal((true, false, 1f, 100), (game.gameStarted, game.gameOver, Time.timeScale, game.playerHealth));
		// Counts are not refilled: one cast leaves 499.
		Assert.Equal((499, "", "DIFFICULTY:   EASY"), (game.bulletsCount[0], Shown("HelpText"), Shown("DebugText")));
		Assert.Empty(Spells());
		Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
		Assert.False(Find("GameOverMenu").activeSelf);
	}

	[Fact]
	public void Job11_ShareRank()
	{
		Start("DIFICULTY=0");
		// On hard at start the share names the first rank, Hermes, with RankTexture1.
		Assert.Contains("Facebook share: H:Became Hermes - Messenger of God by Surviving 50 Asteroids In https://social.example/spellgame [RankTexture1]", Do("press ProcessFBShareButton"));
		Assert.Contains("Twitter share: H:Became Hermes", Do("press ProcessTwitterShareButton"));
	}

	[Fact]
	public void Job12_RecordButton()
	{
		Start();
		string log = Do("press ProcessRecordButton");
		Assert.Contains("recording stopped", log);
		Assert.Contains("sharing modal", log);
		// The record button stops recording and opens sharing, leaving recording off.
		Assert.False(Everyplay.IsRecording());
	}

	[Fact]
	public void Job13_ScoreCard()
	{
		Start();
		Assert.Contains("showing leaderboard JuaLeaderBoard", Do("press ProcessScoreCardButton"));
		SA_Singleton<UM_GameServiceManager>.Instance.ConnectionSate = UM_ConnectionState.DISCONNECTED;
		try
		{
			// A disconnected player gets no leaderboard and nothing is logged.
			Assert.Empty(Do("press ProcessScoreCardButton"));
		}
		finally
		{
			// The service manager is one static instance for every test, so the connected state is
			// put back even if the check fails.
			SA_Singleton<UM_GameServiceManager>.Instance.ConnectionSate = UM_ConnectionState.CONNECTED;
		}
	}
}
