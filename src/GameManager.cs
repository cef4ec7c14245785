/*
 * Runs one round of a touch-driven survival game. Start places five spawners along the top edge of
 * the camera view, and ResetGame loads saved progress and the chosen difficulty from PlayerPrefs,
 * tunes the spawners and starts play. While gameStarted is true, each frame Update advances the
 * timer, steps the help text, refreshes the HUD and runs ProcessAcheivements, which ramps spawner
 * pressure by asteroid count and elapsed time. Touches fire spells, collect pickups or cycle the
 * equipped spell. When health falls below 10, the player either gets an extra-life prompt or
 * OnPlayerKilled saves progress and shows the game-over menu. ProcessRestartButton clears the
 * scene and calls ResetGame again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Saved and restored under the "Bullet0" key. The first game sets it to 0.
	/// </summary>
	public int bullet0;
	/// <summary>
	/// Saved and restored under the "Bullet1" key. The first game sets it to 1.
	/// </summary>
	public int bullet1 = 1;
	/// <summary>
	/// Index of the spell in use. It indexes bulletsCount, bulletPrefabs and spellInfo in step, and
	/// the switch loop keeps it in 0-9.
	/// </summary>
	public int currBullet;
	/// <summary>
	/// Chooses the enemy-variety tier (at most 5, 6 to 8, or 9 and above). ResetGame raises any
	/// value of 2 or less to 4.
	/// </summary>
	public int bulletsUnlocked = 1;
	/// <summary>
	/// True only during active play. Pause, the extra-life prompt and death all clear it, which
	/// stops Update's game logic and touch handling.
	/// </summary>
	public bool gameStarted;
	public bool gamePaused;
	public bool gameOver;
	/// <summary>
	/// Stays true while the red bar drains. ProcessSuperPower checks it so a second pickup refills
	/// the bar without starting a second drain coroutine.
	/// </summary>
	public bool superPowerRedEnabled;
	/// <summary>
	/// Stays true while the blue bar drains. On_TouchDown doubles every spell's speed while it is
	/// set.
	/// </summary>
	public bool superPowerBlueEnabled;
	/// <summary>
	/// After ResetGame exactly one of the three difficulty flags is true. The saved "DIFICULTY"
	/// value 2 gives easy, 1 gives medium and any other value gives hard.
	/// </summary>
	public bool eDificulty;
	public bool mDificulty;
	public bool hDificulty;
	/// <summary>
	/// Static, so other scripts can set it. While true, it blocks both the pause button and spell
	/// switching.
	/// </summary>
	public static bool disablePause;
	/// <summary>
	/// Seconds of scaled time since ResetGame. It stops while Time.timeScale is 0 and drives the
	/// HUD timer, the enemy tiers and the time achievements.
	/// </summary>
	private float timeElapsed;

	private GameObject enemy1SpawnerInstance;
	private GameObject enemy2SpawnerInstance;
	private GameObject enemy3SpawnerInstance;
	private GameObject healthSpawnerInstance;
	private GameObject powerSpawnerInstance;
	/// <summary>
	/// Zero means the first game ever played, which selects the default loadout. OnPlayerKilled
	/// increments it and saves it.
	/// </summary>
	private int gamesCount;
	/// <summary>
	/// Best survival time for the current difficulty, read from and written to that difficulty's
	/// own key.
	/// </summary>
	private float bestTime;
	/// <summary>
	/// Frame counter for the game-over blink of the best-time text.
	/// </summary>
	private float blinkTime;
	private bool blink;
	private TimeManager timeManager;
	private bool beatBestTime;
	private int bestEnemiesSurvival;
	private Text goldCountText;
	private EnergyBar playerHealthBar;
	private EnergyBar superBlueBar;
	private EnergyBar superRedBar;
	private Text timeText;
	private Text bulletsCountText;
	private Image switchWeaponImage;
	private Text bestScoreText;
	private Text bestAsteroidText;
	private Text bestRankText;
	private Image bestRankImage;

	public AudioSource PauseAudio;
	public AudioSource MainAudio;

	public GameObject ExtraLifeCanvas;
	public GameObject GameCanvasGo;
	public GameObject superPowerRedBarGo;
	public GameObject superPowerBlueBarGo;
	public GameObject playerHealthBarGo;
	public GameObject playerGoldBarGo;
	public GameObject switchWeaponGo;
	public GameObject bulletsTextGo;
	public GameObject timerBarGo;

	public Sprite[] switchWeaponSprites;
	public Color[] bulletRendererColors;
	public GameObject emptyGo;

	public GameObject GameOverMenuGo;
	public GameObject BestScoreTextGo;
	public GameObject BestAsteroidTextGo;
	public GameObject BestRankTextGo;
	public GameObject BestRankImageGo;

	public Sprite[] Ranks;
	public Texture2D[] RanksTexture;
	public GameObject enemySpawner;
	public GameObject powerSpawner;
	public GameObject healthSpawner;

	private SpawnerEnemies spawnerEnemies1;
	private SpawnerEnemies spawnerEnemies2;
	private SpawnerEnemies spawnerEnemies3;
	private SpawnerPowerandHealth spawnerPowerHealth;
	private Spawner spawnerPower;
	public int playerHealth;
	public int playerGold;
	public int[] bulletsCount;
	public GameObject[] bulletPrefabs;
	public Camera camera;
	private int totalEnemiesSpawned;
	/// <summary>
	/// Next asteroid-count threshold: 50, 100, 150, 200, 250, 300, 350, 400, 500. After the last
	/// one it becomes int.MaxValue so the chain cannot fire again.
	/// </summary>
	private int nextEnemiesAchivement;
	/// <summary>
	/// Next time threshold in seconds: 60, 300, 600 and so on, ending at 3600.
	/// </summary>
	private float nextTimeAcheivement;
	[SerializeField]
	public string[] EnemyName = new string[10];
	private DebugText debugText;
	private GameObject spellContainer;
	private SpellChange spellChangeScript;
	/// <summary>
	/// Static holder for the formatted time of the last death, set in OnPlayerKilled.
	/// </summary>
	public static string ElapsedTime = null;
	/// <summary>
	/// Last enemy-unlock count that has been announced. Update compares it with spawner 2 to
	/// announce each new unlock once.
	/// </summary>
	private int _enemies;
	/// <summary>
	/// Step of the help sequence. Steps 0-5 advance one per frame, step 6 waits for
	/// WaitSecondsCoRoutine, and steps 7-8 finish the sequence.
	/// </summary>
	private int updateCounter;
	private bool hvMarkBuild;
	/// <summary>
	/// When true, the next drop below 10 health opens the extra-life prompt instead of ending the
	/// game. Easy starts with it false, and both prompt buttons clear it.
	/// </summary>
	private bool killedForFirstTime;

	/// <summary>
	/// Current rank title shown on the game-over menu.
	/// </summary>
	private string bRank;
	/// <summary>
	/// Current rank sentence used by the share buttons.
	/// </summary>
	private string bRankShare;
	/// <summary>
	/// Current rank index into both Ranks and RanksTexture, so both arrays need at least 9 entries.
	/// </summary>
	private int bRankId;
	/// <summary>
	/// Game-over video and full-screen ads are shown only when this is false.
	/// </summary>
	private bool noAds;
	/// <summary>
	/// Set only in Awake, so it is true once per scene load. ResetGame may clear it from saved
	/// data, and the help sequence clears it when it finishes.
	/// </summary>
	private bool showHelp;

	/// <summary>
	/// Runs once before Start. It caches the TimeManager and the camera, hides the game-over menu,
	/// builds the pool object that parents every fired spell, and fills the enemy names.
	/// </summary>
	private void Awake()
	{
		timeManager = GetComponent<TimeManager>();
		// Needs an object tagged MainCamera in the scene, otherwise GetComponent is called on
		// null.
		camera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
		GameOverMenuGo.SetActive(false);
		// ProcessRestartButton later broadcasts HVRestart to this container, so every spell must
		// stay parented under it.
		spellContainer = new GameObject("SpellObjectPool");
		spellContainer.AddComponent<SpellContainer>();

		EnemyName[0] = "AGHA-SURA";
		EnemyName[1] = "BANA-SURA";
		EnemyName[2] = "TARAKA-SURA";
		EnemyName[3] = "TRIPURA-SURA";
		EnemyName[4] = "BASMA-SURA";
		EnemyName[5] = "ANDHAKA-SURA";
		EnemyName[6] = "RAKTABIJI";
		EnemyName[7] = "HIRANYAKASHIPU";
		EnemyName[8] = "NARAKA-SURA";
		EnemyName[9] = "RAVANA-SURA";
		showHelp = true;
	}

	/// <summary>
	/// Creates the five spawners, caches the HUD and menu components, and only then calls
	/// ResetGame, because ResetGame writes to the spawner scripts and the HUD text.
	/// </summary>
	private void Start()
	{
		ExtraLifeCanvas.SetActive(false);
		// Viewport y 1 is the top edge and z 10 is the distance from the camera. Enemies spawn at
		// x 0.1, 0.5 and 0.9, and health and power spawn between them at 0.3 and 0.7.
		Vector3 enemy1SpawnerPosition = camera.ViewportToWorldPoint(new Vector3(0.1f, 1f, 10f));
		Vector3 enemy2SpawnerPosition = camera.ViewportToWorldPoint(new Vector3(0.5f, 1f, 10f));
		Vector3 enemy3SpawnerPosition = camera.ViewportToWorldPoint(new Vector3(0.9f, 1f, 10f));
		Vector3 healthSpawnerPosition = camera.ViewportToWorldPoint(new Vector3(0.3f, 1f, 10f));
		Vector3 powerSpawnerPosition = camera.ViewportToWorldPoint(new Vector3(0.7f, 1f, 10f));
		spellChangeScript = GetComponent<SpellChange>();
		enemy1SpawnerInstance = Instantiate<GameObject>(enemySpawner);
		enemy1SpawnerInstance.transform.position = enemy1SpawnerPosition;
		spawnerEnemies1 = enemy1SpawnerInstance.GetComponent<SpawnerEnemies>();
		enemy2SpawnerInstance = Instantiate<GameObject>(enemySpawner);
		enemy2SpawnerInstance.transform.position = enemy2SpawnerPosition;
		spawnerEnemies2 = enemy2SpawnerInstance.GetComponent<SpawnerEnemies>();
		enemy3SpawnerInstance = Instantiate<GameObject>(enemySpawner);
		enemy3SpawnerInstance.transform.position = enemy3SpawnerPosition;
		spawnerEnemies3 = enemy3SpawnerInstance.GetComponent<SpawnerEnemies>();
		healthSpawnerInstance = Instantiate<GameObject>(healthSpawner);
		spawnerPowerHealth = healthSpawnerInstance.GetComponent<SpawnerPowerandHealth>();
		healthSpawnerInstance.transform.position = healthSpawnerPosition;
		powerSpawnerInstance = Instantiate<GameObject>(powerSpawner);
		spawnerPower = powerSpawnerInstance.GetComponent<Spawner>();
		powerSpawnerInstance.transform.position = powerSpawnerPosition;
		debugText = gameObject.GetComponent<DebugText>();
		goldCountText = playerGoldBarGo.GetComponent<Text>();
		timeText = timerBarGo.GetComponent<Text>();
		switchWeaponImage = switchWeaponGo.GetComponent<Image>();
		bulletsCountText = bulletsTextGo.GetComponent<Text>();
		playerHealthBar = playerHealthBarGo.GetComponent<EnergyBar>();
		superRedBar = superPowerRedBarGo.GetComponent<EnergyBar>();
		superBlueBar = superPowerBlueBarGo.GetComponent<EnergyBar>();
		bestScoreText = BestScoreTextGo.GetComponent<Text>();
		bestAsteroidText = BestAsteroidTextGo.GetComponent<Text>();
		bestRankText = BestRankTextGo.GetComponent<Text>();
		bestRankImage = BestRankImageGo.GetComponent<Image>();
		enemy1SpawnerInstance.SetActive(true);
		enemy2SpawnerInstance.SetActive(true);
		enemy3SpawnerInstance.SetActive(true);
		healthSpawnerInstance.SetActive(true);
		powerSpawnerInstance.SetActive(true);
		ResetGame();
	}

	/// <summary>
	/// Flips the active flag on all five spawners together. Pause, resume, death and restart all
	/// use it.
	/// </summary>
	private void ActivateSpawnners(bool value)
	{
		spawnerEnemies1.active = value;
		spawnerEnemies2.active = value;
		spawnerEnemies3.active = value;
		spawnerPowerHealth.active = value;
		spawnerPower.active = value;
	}

	/// <summary>
	/// Prepares a fresh round. It resets timers and power-ups, loads difficulty and saved progress,
	/// tunes the spawners and equips spells, and finishes by setting gameStarted true.
	/// </summary>
	private void ResetGame()
	{
		timeElapsed = 0f;
		bestTime = 0f;
		blinkTime = 0f;
		beatBestTime = false;
		// Stops any power-up drain and help wait left over from the previous round. That is why
		// both power bars are then hidden and their flags cleared by hand.
		StopAllCoroutines();
		superPowerRedBarGo.SetActive(false);
		superPowerBlueBarGo.SetActive(false);
		superPowerRedEnabled = false;
		superPowerBlueEnabled = false;
		GameCanvasGo.SetActive(true);
		noAds = true;
		ActivateSpawnners(true);
		ProcessAds.LoadRewardedVideo();
		ProcessAds.LoadVideo();
		ProcessAds.LoadFullScreen();
		ProcessAds.startEveryplay();
		// PauseAudio plays on the game-over screen, so it is stopped here and the main track is
		// started if it is not already playing.
		if (PauseAudio.isPlaying)
		{
			PauseAudio.Stop();
		}
		if (!MainAudio.isPlaying)
		{
			MainAudio.Play();
		}
		// Both achievement chains restart from their first threshold each round.
		nextEnemiesAchivement = 50;
		nextTimeAcheivement = 60f;
		gamesCount = PlayerPrefs.GetInt("GamesCount");
		int enemiesUnlocked;
		int dificulty = PlayerPrefs.GetInt("DIFICULTY");
		if (dificulty == 2)
		{
			eDificulty = true;
			mDificulty = false;
			hDificulty = false;
			// Easy gets no extra life. Medium and hard get one prompt per round.
			killedForFirstTime = false;
		}
		else if (dificulty == 1)
		{
			eDificulty = false;
			mDificulty = true;
			hDificulty = false;
			killedForFirstTime = true;
		}
		else
		{
			eDificulty = false;
			mDificulty = false;
			hDificulty = true;
			killedForFirstTime = true;
		}
		spawnerEnemies1.myID = 1;
		spawnerEnemies2.myID = 2;
		spawnerEnemies3.myID = 3;
		// Easy and medium both use 6-10 for the enemy delays, while hard uses 4-8. Only easy sets
		// the power and health spawners to 10-15; the other difficulties leave those spawners'
		// values as they are.
		if (eDificulty)
		{
			spawnerEnemies1.delayRange.x = 6f;
			spawnerEnemies1.delayRange.y = 10f;
			spawnerEnemies2.delayRange.x = 6f;
			spawnerEnemies2.delayRange.y = 10f;
			spawnerEnemies3.delayRange.x = 6f;
			spawnerEnemies3.delayRange.y = 10f;
			spawnerEnemies1.myDificulty = 0;
			spawnerEnemies2.myDificulty = 0;
			spawnerEnemies3.myDificulty = 0;
			spawnerPower.delayRange.x = 10f;
			spawnerPowerHealth.delayRange.x = 10f;
			spawnerPower.delayRange.y = 15f;
			spawnerPowerHealth.delayRange.y = 15f;
			bestTime = PlayerPrefs.GetFloat("EasyBestTime");
		}
		else if (mDificulty)
		{
			spawnerEnemies1.delayRange.x = 6f;
			spawnerEnemies1.delayRange.y = 10f;
			spawnerEnemies2.delayRange.x = 6f;
			spawnerEnemies2.delayRange.y = 10f;
			spawnerEnemies3.delayRange.x = 6f;
			spawnerEnemies3.delayRange.y = 10f;
			spawnerEnemies1.myDificulty = 1;
			spawnerEnemies2.myDificulty = 1;
			spawnerEnemies3.myDificulty = 1;
			bestTime = PlayerPrefs.GetFloat("MediumBestTime");
		}
		else
		{
			spawnerEnemies1.delayRange.x = 4f;
			spawnerEnemies1.delayRange.y = 8f;
			spawnerEnemies2.delayRange.x = 4f;
			spawnerEnemies2.delayRange.y = 8f;
			spawnerEnemies3.delayRange.x = 4f;
			spawnerEnemies3.delayRange.y = 8f;
			spawnerEnemies1.myDificulty = 2;
			spawnerEnemies2.myDificulty = 2;
			spawnerEnemies3.myDificulty = 2;
			bestTime = PlayerPrefs.GetFloat("HardBestTime");
		}
		// First game: default loadout with 500, 500, 200 and 100 counts for slots 0-3. bestTime is
		// zeroed so any time counts as a new best.
		if (gamesCount == 0)
		{
			playerGold = PlayerPrefs.GetInt("GoldRemains");
			// Clamps a missing or negative saved gold value to 0.
			if (playerGold <= 0)
			{
				playerGold = 0;
			}
			bulletsUnlocked = 4;
			bestTime = 0f;
			bullet0 = 0;
			bullet1 = 1;
			currBullet = 0;
			bulletsCount[0] = 500;
			bulletsCount[1] = 500;
			bulletsCount[2] = 200;
			bulletsCount[3] = 100;
			bestEnemiesSurvival = 0;
			enemiesUnlocked = 1;
			_enemies = 1;
		}
		else
		{
			playerGold = PlayerPrefs.GetInt("GoldRemains");
			bestEnemiesSurvival = PlayerPrefs.GetInt("BestSurvival");
			bulletsUnlocked = PlayerPrefs.GetInt("BulletsUnlocked");
			bullet0 = PlayerPrefs.GetInt("Bullet0");
			bullet1 = PlayerPrefs.GetInt("Bullet1");
			spellChangeScript.equippedWeaponID = PlayerPrefs.GetInt("EquippedWeaponID");
			currBullet = spellChangeScript.equippedWeaponID;
			bulletsCount[0] = PlayerPrefs.GetInt("BulletsCount0");
			bulletsCount[1] = PlayerPrefs.GetInt("BulletsCount1");
			bulletsCount[2] = PlayerPrefs.GetInt("BulletsCount2");
			bulletsCount[3] = PlayerPrefs.GetInt("BulletsCount3");
			bulletsCount[4] = PlayerPrefs.GetInt("BulletsCount4");
			bulletsCount[5] = PlayerPrefs.GetInt("BulletsCount5");
			bulletsCount[6] = PlayerPrefs.GetInt("BulletsCount6");
			bulletsCount[7] = PlayerPrefs.GetInt("BulletsCount7");
			bulletsCount[8] = PlayerPrefs.GetInt("BulletsCount8");
			bulletsCount[9] = PlayerPrefs.GetInt("BulletsCount9");
			enemiesUnlocked = PlayerPrefs.GetInt("EnemiesUnlocked");
			_enemies = enemiesUnlocked;
			int savedShowHelp = PlayerPrefs.GetInt("ShowHelp");
			// The saved ShowHelp value is consulted only while showHelp is still true. Once the
			// help sequence has cleared it, a restart keeps it off.
			if (showHelp)
			{
				if (savedShowHelp != 0)
				{
					showHelp = true;
				}
				else
				{
					showHelp = false;
				}
			}
		}
		if (hvMarkBuild)
		{
			enemiesUnlocked = 10;
			bulletsUnlocked = 10;
			playerGold = 5000;
		}
		// Any loadout with 2 or fewer spells unlocked is lifted to 4, and slots 2 and 3 are
		// refilled to 200 and 100.
		if (bulletsUnlocked <= 2)
		{
			bulletsUnlocked = 4;
			bulletsCount[2] = 200;
			bulletsCount[3] = 100;
		}
		// Starting enemy variety: for example, 4 unlocked gives 5 and 5 gives 6; 6 to 8 gives 6; 9
		// or more gives 7. ProcessAcheivements overrides these values once more than 60 seconds
		// have passed.
		if (bulletsUnlocked <= 5)
		{
			spawnerEnemies1.useEnemies = bulletsUnlocked + 1;
			spawnerEnemies2.useEnemies = bulletsUnlocked + 1;
			spawnerEnemies3.useEnemies = bulletsUnlocked + 1;
		}
		else if (bulletsUnlocked < 9)
		{
			spawnerEnemies1.useEnemies = 6;
			spawnerEnemies2.useEnemies = 6;
			spawnerEnemies3.useEnemies = 6;
		}
		else
		{
			spawnerEnemies1.useEnemies = 7;
			spawnerEnemies2.useEnemies = 7;
			spawnerEnemies3.useEnemies = 7;
		}
		spawnerEnemies1.HVRestart(enemiesUnlocked);
		spawnerEnemies2.HVRestart(enemiesUnlocked);
		spawnerEnemies3.HVRestart(enemiesUnlocked);
		// The first game equips only slots 0 and 1. Later games restore each slot from its
		// "Equipped" key, where a nonzero value means equipped.
		for (int i = 0; i < 10; i++)
		{
			if (gamesCount == 0)
			{
				if (i < 2)
				{
					spellChangeScript.equippedWeapons[i] = true;
				}
				else
				{
					spellChangeScript.equippedWeapons[i] = false;
				}
			}
			else if (PlayerPrefs.GetInt("Equipped" + i) != 0)
			{
				spellChangeScript.equippedWeapons[i] = true;
			}
			else
			{
				spellChangeScript.equippedWeapons[i] = false;
			}
		}
		// Fallback for a broke player: with under 500 gold and fewer than 200 counts across all
		// ten slots, slots 0 and 1 are refilled to 200 each and equipped.
		if (playerGold < 500 && 200 > bulletsCount[0] + bulletsCount[1] + bulletsCount[2] + bulletsCount[3] + bulletsCount[4] + bulletsCount[5] + bulletsCount[6] + bulletsCount[7] + bulletsCount[8] + bulletsCount[9])
		{
			bulletsCount[0] = 200;
			bulletsCount[1] = 200;
			spellChangeScript.equippedWeaponID = 1;
			spellChangeScript.equippedWeapons[1] = true;
			spellChangeScript.equippedWeapons[0] = true;
		}
		// Every round starts at rank 0 until the first asteroid threshold is crossed.
		bRank = "    HERMES\n         Messenger of God";
		bRankShare = "Became Hermes - Messenger of God by Surviving 50 Asteroids";
		bRankId = 0;
		// Health runs 0-100. Pickups cap it at 100, and below 10 counts as death in Update.
		playerHealth = 100;
		gameStarted = true;
		gamePaused = false;
		gameOver = false;
		// The spell counter starts in the first color; the switch button alternates between the
		// two colors.
		bulletsCountText.text = bulletsCount[currBullet].ToString();
		bulletsCountText.color = bulletRendererColors[0];
	}

	/// <summary>
	/// Handles the game-over blink, and while playing runs the difficulty banner, help sequence,
	/// timer, unlock banner, HUD and death check.
	/// </summary>
	private void Update()
	{
		// The blink counts frames, not seconds: every 40th frame toggles blink, and alpha is 0
		// while blink is true. Its speed therefore depends on frame rate.
		if (!gameStarted && !gamePaused && gameOver && beatBestTime)
		{
			blinkTime += 1f;
			if (blinkTime % 40f == 0f)
			{
				blink = !blink;
			}
			bestScoreText.canvasRenderer.SetAlpha((!blink) ? 1 : 0);
		}
		if (gameStarted)
		{
			// timeElapsed is exactly 0 only on the first played frame after ResetGame, because
			// deltaTime is added further down. The banner therefore shows once per round.
			if (timeElapsed == 0f)
			{
				if (eDificulty)
				{
					debugText.SendDebugText("DIFFICULTY:   EASY");
				}
				else if (mDificulty)
				{
					debugText.SendDebugText("DIFFICULTY:   MEDIUM");
				}
				else
				{
					debugText.SendDebugText("DIFFICULTY:   HARD");
				}
			}
			// Skipped while time is frozen. One message is sent per frame for steps 0-4. Step 5
			// starts a 5-second wait and moves to 6, the coroutine moves it to 7, and step 8 ends
			// the sequence.
			if (showHelp && Time.timeScale != 0f)
			{
				if (updateCounter == 0)
				{
					debugText.SendHelpText("Top Left Corner of the screen:\nPlayer's health bar.");
					updateCounter++;
				}
				else if (updateCounter == 1)
				{
					debugText.SendHelpText("Top Right Corner of the screen:\nPlayer's JUA (Gold) count.");
					updateCounter++;
				}
				else if (updateCounter == 2)
				{
					debugText.SendHelpText("Bottom Right Corner of the screen:\nSpell in use, with the Spell counts remaining. Touch the Spell icon, to swap the Spells.");
					updateCounter++;
				}
				else if (updateCounter == 3)
				{
					debugText.SendHelpText("Bottom Center of the screen:\nPause button. You can buy Spells and Spell counts from the pause menu.");
					updateCounter++;
				}
				else if (updateCounter == 4)
				{
					debugText.SendHelpText("Bottom Left Corner of the screen:\nTime you have survived.");
					updateCounter++;
				}
				else if (updateCounter == 5)
				{
					StartCoroutine(WaitSecondsCoRoutine());
					updateCounter++;
				}
				else if (updateCounter == 7)
				{
					debugText.SendHelpText("Asteroids are the ones with Health Bar on them. Touch (mutiple taps) it to cast the spell you have equipped.");
					updateCounter++;
				}
				else if (updateCounter == 8)
				{
					debugText.SendHelpText("Sun like ball is the JUA, game currency. You can use this to buy new spells and spell counts from the Pause menu");
					updateCounter++;
					showHelp = false;
				}
			}
			// Scaled delta time, so the timer stops while paused or on the extra-life prompt.
			timeElapsed += Time.deltaTime;
			// Example: _enemies 3 and spawner 2 reporting 4 unlocked sends the name at index 3 and
			// records 4, so the same unlock is not announced again.
			if (_enemies < spawnerEnemies2.enemiesUnlocked)
			{
				string send = "Unleashing --- " + EnemyName[spawnerEnemies2.enemiesUnlocked - 1];
				_enemies = spawnerEnemies2.enemiesUnlocked;
				debugText.SendDebugText(send);
			}
			UpdateGUI();
			// Health is forced to 0 before either outcome. ProcessExtraLife clears gameStarted, so
			// this check does not repeat while the prompt is open.
			if (playerHealth < 10)
			{
				playerHealth = 0;
				if (!killedForFirstTime)
				{
					OnPlayerKilled();
				}
				else
				{
					ProcessExtraLife();
				}
			}
		}
	}

	/// <summary>
	/// Uses scaled time, so pausing also delays the help sequence. It moves updateCounter from 6 to
	/// 7.
	/// </summary>
	private IEnumerator WaitSecondsCoRoutine()
	{
		yield return new WaitForSeconds(5f);
		updateCounter++;
	}

	/// <summary>
	/// Runs only from Update while playing, so achievements and enemy tiers are evaluated only
	/// during play.
	/// </summary>
	private void UpdateGUI()
	{
		goldCountText.text = playerGold.ToString();
		playerHealthBar.valueCurrent = playerHealth;
		bulletsCountText.text = bulletsCount[currBullet].ToString();
		switchWeaponImage.sprite = spellChangeScript.spellInfo[currBullet].SpellImage;
		timeText.text = FormatTime(timeElapsed);
		ProcessAcheivements();
	}

	/// <summary>
	/// Enemy spawn totals from the three spawners are treated as asteroids survived. Each call
	/// advances at most one count threshold, so a large jump unlocks successive ranks on successive
	/// frames. Every crossing also sets superPower on the health spawner.
	/// </summary>
	private void ProcessAcheivements()
	{
		int x = spawnerEnemies1.totalEnemiesSpawned + spawnerEnemies2.totalEnemiesSpawned + spawnerEnemies3.totalEnemiesSpawned;
		if (x > nextEnemiesAchivement)
		{
			spawnerPowerHealth.superPower = true;
			// Platform achievements are reported only on medium. Each rank lowers some enemy
			// delays: for example, spawner 2 on easy goes 6-10, then 5-9 at 50, 4-8 at 200, 4-7 at
			// 250 and 3-6 at 300.
			if (nextEnemiesAchivement == 50)
			{
				debugText.SendDebugText("Acheivement: Survived 50 Asteroids\nHERMES - MERCURY (Messenger of God)");
				bRank = "    HERMES\n         Messenger of God";
				bRankShare = "Became Hermes - Messenger of God by Surviving 50 Asteroids";
				bRankId = 0;
				if (mDificulty)
				{
					Debug.Log("Calling Mercury");
					SA_Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("100asteroids");
				}
				spawnerEnemies2.delayRange.x -= 1f;
				spawnerEnemies2.delayRange.y -= 1f;
				nextEnemiesAchivement = 100;
			}
			else if (nextEnemiesAchivement == 100)
			{
				debugText.SendDebugText("Acheivement: Survived 100 Asteroids\nAPHRODITE - VENUS (Goddess of Love)");
				bRank = "    VENUS\n         Goddess of Love";
				bRankShare = "Became VENUS - Goddess of Love by Surviving 100 Asteroids";
				bRankId = 1;
				if (mDificulty)
				{
					Debug.Log("Calling Venus");
					SA_Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("200asteroids");
				}
				nextEnemiesAchivement = 150;
				spawnerEnemies1.delayRange.x -= 1f;
				spawnerEnemies1.delayRange.y -= 1f;
			}
			else if (nextEnemiesAchivement == 150)
			{
				debugText.SendDebugText("Acheivement: Survived 150 Asteroids\nARES - MARS (God of War)");
				bRank = "    MARS\n           God of War";
				bRankShare = "Became MARS - God of War by Surviving 150 Asteroids";
				bRankId = 2;
				if (mDificulty)
				{
					Debug.Log("Calling MARS");
					SA_Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("300asteroids");
				}
				spawnerEnemies3.delayRange.x -= 1f;
				spawnerEnemies3.delayRange.y -= 1f;
				nextEnemiesAchivement = 200;
			}
			else if (nextEnemiesAchivement == 200)
			{
				debugText.SendDebugText("Acheivement: Survived 200 Asteroids\nARTEMIS - DIANA (Goddess of Archery)");
				bRank = "    DIANA\n         Goddess of Archery";
				bRankShare = "Became DIANA - Goddess of Archery by Surviving 200 Asteroids";
				bRankId = 3;
				if (mDificulty)
				{
					Debug.Log("Calling DIANA");
					SA_Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("400asteroids");
				}
				nextEnemiesAchivement = 250;
				// Hard skips this reduction of all three spawners. The reduction at 250 applies on
				// every difficulty.
				if (!hDificulty)
				{
					spawnerEnemies1.delayRange.x -= 1f;
					spawnerEnemies1.delayRange.y -= 1f;
					spawnerEnemies2.delayRange.x -= 1f;
					spawnerEnemies2.delayRange.y -= 1f;
					spawnerEnemies3.delayRange.x -= 1f;
					spawnerEnemies3.delayRange.y -= 1f;
				}
			}
			else if (nextEnemiesAchivement == 250)
			{
				debugText.SendDebugText("Acheivement: Survived 250 Asteroids\nAPOLLO (God of Light)");
				bRank = "    APOLLO\n           God of Light";
				bRankShare = "Became APOLLO - God of Light by Surviving 250 Asteroids";
				bRankId = 4;
				if (mDificulty)
				{
					SA_Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("500asteroids");
				}
				nextEnemiesAchivement = 300;
				spawnerEnemies2.delayRange.y -= 1f;
				spawnerEnemies1.delayRange.y -= 1f;
				spawnerEnemies3.delayRange.y -= 1f;
			}
			else if (nextEnemiesAchivement == 300)
			{
				debugText.SendDebugText("Acheivement: Survived 300 Asteroids\nATHENA - MINERVA (Goddess of Wisdom)");
				bRank = "    MINERVA\n         Goddess of Wisdom";
				bRankShare = "Became MINERVA - Goddess of Wisdom by Surviving 300 Asteroids";
				bRankId = 5;
				if (mDificulty)
				{
					SA_Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("600asteroids");
				}
				nextEnemiesAchivement = 350;
				if (!hDificulty)
				{
					spawnerEnemies1.delayRange.x -= 1f;
					spawnerEnemies1.delayRange.y -= 1f;
					spawnerEnemies2.delayRange.x -= 1f;
					spawnerEnemies2.delayRange.y -= 1f;
					spawnerEnemies3.delayRange.x -= 1f;
					spawnerEnemies3.delayRange.y -= 1f;
				}
			}
			else if (nextEnemiesAchivement == 350)
			{
				debugText.SendDebugText("Acheivement: Survived 350 Asteroids\nPOSEIDON - NEPTUNE (God of Seas)");
				bRank = "    POSEIDON\n            God of Seas";
				bRankShare = "Became POSEIDON - God of Seas by Surviving 350 Asteroids";
				bRankId = 6;
				if (mDificulty)
				{
					SA_Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("700asteroids");
				}
				// Threshold 400 is followed by 500, so no rank is given for 450.
				nextEnemiesAchivement = 400;
			}
			else if (nextEnemiesAchivement == 400)
			{
				debugText.SendDebugText("Acheivement: Survived 400 Asteroids\nHERA - JUNO (Queen of Gods)");
				bRank = "    HERA\n         Queen of Gods";
				bRankShare = "Became HERA - Queen of Gods by Surviving 400 Asteroids";
				bRankId = 7;
				if (mDificulty)
				{
					SA_Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("800asteroids");
				}
				nextEnemiesAchivement = 500;
			}
			else if (nextEnemiesAchivement == 500)
			{
				debugText.SendDebugText("Acheivement: Survived 500 Asteroids\nZEUS - JUPITER(King of Gods)");
				bRank = "    ZEUS\n         King of Gods";
				bRankShare = "Became ZEUS - King of Gods by Surviving 500 Asteroids";
				bRankId = 8;
				if (mDificulty)
				{
					SA_Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("900asteroids");
				}
				// int.MaxValue can never be exceeded by an int, so the count chain stops here.
				nextEnemiesAchivement = int.MaxValue;
			}
		}
		// Past 60 seconds, these tiers rewrite useEnemies on every frame, replacing the value from
		// ResetGame. For example, with 4 spells unlocked it becomes 6 after 60 s, 7 after 180 s
		// and 8 after 300 s.
		if (timeElapsed > 960f)
		{
			spawnerEnemies1.useEnemies = 10;
			spawnerEnemies2.useEnemies = 10;
			spawnerEnemies3.useEnemies = 10;
		}
		else if (timeElapsed > 840f)
		{
			if (bulletsUnlocked < 9)
			{
				spawnerEnemies1.useEnemies = 9;
				spawnerEnemies2.useEnemies = 9;
				spawnerEnemies3.useEnemies = 9;
			}
			else
			{
				spawnerEnemies1.useEnemies = 10;
				spawnerEnemies2.useEnemies = 10;
				spawnerEnemies3.useEnemies = 10;
			}
		}
		else if (timeElapsed > 660f)
		{
			if (bulletsUnlocked <= 5)
			{
				spawnerEnemies1.useEnemies = bulletsUnlocked + 7;
				spawnerEnemies2.useEnemies = bulletsUnlocked + 7;
				spawnerEnemies3.useEnemies = bulletsUnlocked + 7;
			}
			else if (bulletsUnlocked < 9)
			{
				spawnerEnemies1.useEnemies = 9;
				spawnerEnemies2.useEnemies = 9;
				spawnerEnemies3.useEnemies = 8;
			}
			else
			{
				spawnerEnemies1.useEnemies = 9;
				spawnerEnemies2.useEnemies = 9;
				spawnerEnemies3.useEnemies = 9;
			}
		}
		else if (timeElapsed > 540f)
		{
			if (bulletsUnlocked <= 5)
			{
				spawnerEnemies1.useEnemies = bulletsUnlocked + 6;
				spawnerEnemies2.useEnemies = bulletsUnlocked + 6;
				spawnerEnemies3.useEnemies = bulletsUnlocked + 6;
			}
			else if (bulletsUnlocked < 9)
			{
				spawnerEnemies1.useEnemies = 8;
				spawnerEnemies2.useEnemies = 9;
				spawnerEnemies3.useEnemies = 8;
			}
			else
			{
				spawnerEnemies1.useEnemies = 9;
				spawnerEnemies2.useEnemies = 9;
				spawnerEnemies3.useEnemies = 8;
			}
		}
		else if (timeElapsed > 420f)
		{
			if (bulletsUnlocked <= 5)
			{
				spawnerEnemies1.useEnemies = bulletsUnlocked + 5;
				spawnerEnemies2.useEnemies = bulletsUnlocked + 5;
				spawnerEnemies3.useEnemies = bulletsUnlocked + 5;
			}
			else if (bulletsUnlocked < 9)
			{
				spawnerEnemies1.useEnemies = 8;
				spawnerEnemies2.useEnemies = 8;
				spawnerEnemies3.useEnemies = 8;
			}
			else
			{
				spawnerEnemies1.useEnemies = 8;
				spawnerEnemies2.useEnemies = 8;
				spawnerEnemies3.useEnemies = 8;
			}
		}
		else if (timeElapsed > 300f)
		{
			if (bulletsUnlocked <= 5)
			{
				spawnerEnemies1.useEnemies = bulletsUnlocked + 4;
				spawnerEnemies2.useEnemies = bulletsUnlocked + 4;
				spawnerEnemies3.useEnemies = bulletsUnlocked + 4;
			}
			else if (bulletsUnlocked < 9)
			{
				spawnerEnemies1.useEnemies = 7;
				spawnerEnemies2.useEnemies = 8;
				spawnerEnemies3.useEnemies = 7;
			}
			else
			{
				spawnerEnemies1.useEnemies = 8;
				spawnerEnemies2.useEnemies = 8;
				spawnerEnemies3.useEnemies = 7;
			}
		}
		else if (timeElapsed > 180f)
		{
			if (bulletsUnlocked <= 5)
			{
				spawnerEnemies1.useEnemies = bulletsUnlocked + 3;
				spawnerEnemies2.useEnemies = bulletsUnlocked + 3;
				spawnerEnemies3.useEnemies = bulletsUnlocked + 3;
			}
			else if (bulletsUnlocked < 9)
			{
				spawnerEnemies1.useEnemies = 7;
				spawnerEnemies2.useEnemies = 7;
				spawnerEnemies3.useEnemies = 7;
			}
			else
			{
				spawnerEnemies1.useEnemies = 7;
				spawnerEnemies2.useEnemies = 8;
				spawnerEnemies3.useEnemies = 7;
			}
		}
		else if (timeElapsed > 60f)
		{
			if (bulletsUnlocked <= 5)
			{
				spawnerEnemies1.useEnemies = bulletsUnlocked + 2;
				spawnerEnemies2.useEnemies = bulletsUnlocked + 2;
				spawnerEnemies3.useEnemies = bulletsUnlocked + 2;
			}
		}
		// The exact float comparisons hold because the threshold is only ever assigned these
		// literal values. Every crossing sets superPower on the health spawner.
		if (timeElapsed > nextTimeAcheivement)
		{
			spawnerPowerHealth.superPower = true;
			if (nextTimeAcheivement == 60f)
			{
				nextTimeAcheivement = 300f;
				debugText.SendDebugText("Acheivement: Survived 1 Minute\nFIRST CONTACT");
			}
			else if (nextTimeAcheivement == 300f)
			{
				nextTimeAcheivement = 600f;
				debugText.SendDebugText("Acheivement: Survived 5 Minutes\n BAILY'S BEADS");
			}
			else if (nextTimeAcheivement == 600f)
			{
				nextTimeAcheivement = 900f;
				debugText.SendDebugText("Acheivement: Survived 10 Minutes\n DIAMOND RING");
			}
			else if (nextTimeAcheivement == 900f)
			{
				nextTimeAcheivement = 1200f;
				debugText.SendDebugText("Acheivement: Survived 15 Minutes\nCORONA");
			}
			else if (nextTimeAcheivement == 1200f)
			{
				nextTimeAcheivement = 1500f;
				debugText.SendDebugText("Acheivement: Survived 20 Minutes\nTOTALITY");
			}
			else if (nextTimeAcheivement == 1500f)
			{
				nextTimeAcheivement = 1800f;
				debugText.SendDebugText("Acheivement: Survived 25 Minutes\nDIAMOND RING FROM THIRD CONTACT");
			}
			else if (nextTimeAcheivement == 1800f)
			{
				nextTimeAcheivement = 2100f;
				debugText.SendDebugText("Acheivement: Survived 30 Minutes\nFOURTH CONTACT");
			}
			else if (nextTimeAcheivement == 2100f)
			{
				nextTimeAcheivement = 3600f;
				debugText.SendDebugText("Acheivement: Survived 35 Minutes\n SURVIVED SOLAR ECLIPSE");
			}
		}
	}

	/// <summary>
	/// While paused, Update does not call UpdateGUI, so other scripts use this to refresh the gold
	/// text at that time.
	/// </summary>
	public void UpdateGold()
	{
		goldCountText.text = playerGold.ToString();
	}

	/// <summary>
	/// Ends the round. It records scores, saves the whole loadout to PlayerPrefs, fills the
	/// game-over text, clears the scene, swaps the audio and shows the menu.
	/// </summary>
	private void OnPlayerKilled()
	{
		totalEnemiesSpawned = spawnerEnemies1.totalEnemiesSpawned + spawnerEnemies2.totalEnemiesSpawned + spawnerEnemies3.totalEnemiesSpawned;
		ElapsedTime = FormatTime(timeElapsed);
		debugText.HVRestart();
		if (mDificulty)
		{
			Debug.Log("Calling Leaderboard");
			// The leaderboard score is in milliseconds and is sent only on medium; 83.5 seconds is
			// submitted as 83500.
			SA_Singleton<UM_GameServiceManager>.Instance.SubmitScore("JuaLeaderBoard", (long)(timeElapsed * 1000f));
		}
		// A new best is saved under the current difficulty's key and starts the blink in Update.
		if (timeElapsed > bestTime)
		{
			bestTime = timeElapsed;
			if (eDificulty)
			{
				PlayerPrefs.SetFloat("EasyBestTime", bestTime);
			}
			else if (mDificulty)
			{
				PlayerPrefs.SetFloat("MediumBestTime", bestTime);
			}
			else
			{
				PlayerPrefs.SetFloat("HardBestTime", bestTime);
			}
			beatBestTime = true;
		}
		if (bestEnemiesSurvival < totalEnemiesSpawned)
		{
			PlayerPrefs.SetInt("BestSurvival", totalEnemiesSpawned);
		}
		PlayerPrefs.SetInt("EnemiesUnlocked", spawnerEnemies1.enemiesUnlocked);
		if (gamesCount == 0)
		{
			// After the first game, ShowHelp is saved as 0, and later ResetGame calls read that to
			// skip the help sequence.
			PlayerPrefs.SetInt("ShowHelp", 0);
		}
		timeManager.ManipulateTime(0f, 5.5f);
		gameStarted = false;
		gameOver = true;
		// Incremented before saving, so the next ResetGame takes the saved-progress path instead
		// of the default loadout.
		gamesCount++;
		PlayerPrefs.SetInt("GoldRemains", playerGold);
		PlayerPrefs.SetInt("BulletsUnlocked", bulletsUnlocked);
		PlayerPrefs.SetInt("Bullet0", bullet0);
		PlayerPrefs.SetInt("Bullet1", bullet1);
		PlayerPrefs.SetInt("CurrBullet", currBullet);
		PlayerPrefs.SetInt("BulletsCount0", bulletsCount[0]);
		PlayerPrefs.SetInt("BulletsCount1", bulletsCount[1]);
		PlayerPrefs.SetInt("BulletsCount2", bulletsCount[2]);
		PlayerPrefs.SetInt("BulletsCount3", bulletsCount[3]);
		PlayerPrefs.SetInt("BulletsCount4", bulletsCount[4]);
		PlayerPrefs.SetInt("BulletsCount5", bulletsCount[5]);
		PlayerPrefs.SetInt("BulletsCount6", bulletsCount[6]);
		PlayerPrefs.SetInt("BulletsCount7", bulletsCount[7]);
		PlayerPrefs.SetInt("BulletsCount8", bulletsCount[8]);
		PlayerPrefs.SetInt("BulletsCount9", bulletsCount[9]);
		// Saves each slot's equipped flag as 1 or 0, matching how ResetGame reads them.
		for (int i = 0; i < 10; i++)
		{
			if (spellChangeScript.equippedWeapons[i])
			{
				PlayerPrefs.SetInt("Equipped" + i, 1);
			}
			else
			{
				PlayerPrefs.SetInt("Equipped" + i, 0);
			}
		}
		PlayerPrefs.SetInt("EquippedWeaponID", spellChangeScript.equippedWeaponID);
		PlayerPrefs.SetInt("GamesCount", gamesCount);
		bestScoreText.text = "BEST TIME:      " + FormatTime(bestTime);
		if (eDificulty)
		{
			bestAsteroidText.text = "DIFFICULTY:     EASY";
		}
		else if (mDificulty)
		{
			bestAsteroidText.text = "DIFFICULTY:     MEDIUM";
		}
		else
		{
			bestAsteroidText.text = "DIFFICULTY:     HARD";
		}
		bestRankText.text = "RANK:     " + bRank;
		// bRankId must stay within the Ranks array.
		bestRankImage.sprite = Ranks[bRankId];
		// Scene objects are cleared before the spawners stop, and the HUD is swapped for the
		// game-over menu.
		GameObjectUtil.DestroyAll();
		ActivateSpawnners(false);
		if (MainAudio.isPlaying)
		{
			MainAudio.Stop();
		}
		if (!PauseAudio.isPlaying)
		{
			PauseAudio.Play();
		}
		GameCanvasGo.SetActive(false);
		GameOverMenuGo.SetActive(true);
		ProcessAds.stopEveryplay();
		// noAds is reset to true after the check, so ads show at most once per round.
		if (!noAds)
		{
			ProcessAds.showVideo();
			ProcessAds.ShowFullScreen();
		}
		noAds = true;
	}

	/// <summary>
	/// Waits 2.5 seconds of scaled time and then ends without doing anything else.
	/// </summary>
	private IEnumerator EndGame()
	{
		yield return new WaitForSeconds(2.5f);
	}

	/// <summary>
	/// Keeps only the minutes and seconds components, so hours are dropped: 83.7 gives "01:23" and
	/// 3725 gives "02:05".
	/// </summary>
	public string FormatTime(float value)
	{
		TimeSpan timeSpan = TimeSpan.FromSeconds(value);
		return string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
	}

	/// <summary>
	/// Subscribes to touch-down and touch-up, and OnDestroy removes the same two handlers.
	/// </summary>
	private void OnEnable()
	{
		EasyTouch.On_TouchDown += On_TouchDown;
		EasyTouch.On_TouchUp += On_TouchUp;
	}

	private void OnDestroy()
	{
		EasyTouch.On_TouchDown -= On_TouchDown;
		EasyTouch.On_TouchUp -= On_TouchUp;
	}

	/// <summary>
	/// Allows one action per press. On_TouchDown clears it and On_TouchUp sets it again.
	/// </summary>
	private bool doTouchProcessing = true;
	/// <summary>
	/// Alternates the spell-count text between the two colors on each successful switch.
	/// </summary>
	private bool switchWeaponFlag = true;

	/// <summary>
	/// Acts on the first touch of a press while playing. Depending on what was touched, it fires a
	/// spell, collects a pickup, or switches spells from the GUI button.
	/// </summary>
	private void On_TouchDown(Gesture gesture)
	{
		if (gameStarted && doTouchProcessing)
		{
			doTouchProcessing = false;
			var targetSpeed = 0f;
			if (gesture.pickedObject != null)
			{
				// Tapping an enemy launches a homing spell of the current type. If no counts are
				// left, nothing happens and no message is shown.
				if (gesture.pickedObject.tag == "Enemy")
				{
					if (bulletsCount[currBullet] > 0)
					{
						var spellTransform = Instantiate<GameObject>(bulletPrefabs[currBullet]).GetComponent<Transform>();
						bulletsCount[currBullet]--;
						// Every spell starts at the same point below the playfield and is parented
						// to the pool so restart can reach it.
						spellTransform.position = new Vector3(0f, -15f, 0f);
						spellTransform.parent = spellContainer.transform;
						var effectSettings = spellTransform.GetComponent<EffectSettings>();
						if (effectSettings != null)
						{
							effectSettings.Target = gesture.pickedObject;
							effectSettings.IsHomingMove = true;
							effectSettings.UseMoveVector = false;
							effectSettings.InstanceBehaviour = EffectSettings.DeactivationEnum.DestroyAfterCollision;
							// Speed is the base SpellSpeed, doubled by the blue power, then
							// multiplied by 1.6 on easy or 1.3 on medium; hard keeps the base. For
							// example, base 10 with blue on medium gives 26.
							if (superPowerBlueEnabled)
							{
								targetSpeed = 2f * spellChangeScript.spellInfo[currBullet].SpellSpeed;
							}
							else
							{
								targetSpeed = spellChangeScript.spellInfo[currBullet].SpellSpeed;
							}
							if (eDificulty)
							{
								targetSpeed *= 1.6f;
							}
							else if (mDificulty)
							{
								targetSpeed *= 1.3f;
							}
							effectSettings.MoveSpeed = targetSpeed;
						}
					}
				}
				else if (gesture.pickedObject.tag == "Health")
				{
					// Adds the pickup's power, caps health at 100, and removes the pickup. All
					// three difficulties use the same amount.
					var destroyOffscreen = gesture.pickedObject.GetComponent<DestroyOffscreen>();
					if (eDificulty)
					{
						playerHealth += destroyOffscreen.myPower;
					}
					else if (mDificulty)
					{
						playerHealth += destroyOffscreen.myPower;
					}
					else
					{
						playerHealth += destroyOffscreen.myPower;
					}
					if (playerHealth > 100)
					{
						playerHealth = 100;
					}
					destroyOffscreen.OnOutOfBounds();
				}
				else if (gesture.pickedObject.tag == "Jua")
				{
					// Gold gain depends on difficulty: a pickup with power 20 gives 15 on easy, 20
					// on medium and 25 on hard.
					var destroyOffscreen = gesture.pickedObject.GetComponent<DestroyOffscreen>();
					if (eDificulty)
					{
						playerGold += destroyOffscreen.myPower - 5;
					}
					else if (mDificulty)
					{
						playerGold += destroyOffscreen.myPower;
					}
					else
					{
						playerGold += destroyOffscreen.myPower + 5;
					}
					destroyOffscreen.OnOutOfBounds();
				}
				else if (gesture.pickedObject.tag == "SuperPowerBlue")
				{
					var destroyOffscreen = gesture.pickedObject.GetComponent<DestroyOffscreen>();
					destroyOffscreen.OnOutOfBounds();
					// Blue is code 3 and red is code 2 in ProcessSuperPower.
					ProcessSuperPower(3);
				}
				else if (gesture.pickedObject.tag == "SuperPowerRed")
				{
					var destroyOffscreen = gesture.pickedObject.GetComponent<DestroyOffscreen>();
					destroyOffscreen.OnOutOfBounds();
					ProcessSuperPower(2);
				}
				else if (gesture.pickedObject.tag == "SuperPowerGreen")
				{
					var destroyOffscreen = gesture.pickedObject.GetComponent<DestroyOffscreen>();
					// Green adds a flat 50 health, capped at 100.
					playerHealth += 50;
					if (playerHealth > 100)
					{
						playerHealth = 100;
					}
					destroyOffscreen.OnOutOfBounds();
				}
				else
				{
					// Any other tagged object gets a non-homing spell aimed at it, or an
					// out-of-counts message when the current slot is empty.
					if (bulletsCount[currBullet] > 0)
					{
						var spellTransform = Instantiate<GameObject>(bulletPrefabs[currBullet]).GetComponent<Transform>();
						bulletsCount[currBullet]--;
						spellTransform.position = new Vector3(0f, -15f, 0f);
						spellTransform.parent = spellContainer.transform;
						var effectSettings = spellTransform.GetComponent<EffectSettings>();
						if (effectSettings != null)
						{
							effectSettings.Target = gesture.pickedObject;
							effectSettings.IsHomingMove = false;
							effectSettings.UseMoveVector = false;
							effectSettings.InstanceBehaviour = EffectSettings.DeactivationEnum.DestroyAfterCollision;
							if (superPowerBlueEnabled)
							{
								targetSpeed = 2f * spellChangeScript.spellInfo[currBullet].SpellSpeed;
							}
							else
							{
								targetSpeed = spellChangeScript.spellInfo[currBullet].SpellSpeed;
							}
							if (eDificulty)
							{
								targetSpeed *= 1.6f;
							}
							else if (mDificulty)
							{
								targetSpeed *= 1.3f;
							}
							effectSettings.MoveSpeed = targetSpeed;
						}
					}
					else
					{
						debugText.SendDebugText("Dry Spell...");
					}
				}
			}

			// Check if we touched an non 3D GUI control :
			else if (gesture.isOverGui)
			{
				// Scans forward from the current slot, wrapping from 9 to 0, and stops at the
				// first equipped slot or on returning to the start. For example, from slot 3 with
				// slots 0, 3 and 5 equipped, it picks 5.
				if (gesture.pickedUIElement != null && gesture.pickedUIElement.name == "SwitchWeapon" && !disablePause)
				{
					Debug.Log("Touched SwitchWeapon");
					var nextBullet = currBullet;
					for (var i = 0; i < 10; i++)
					{
						nextBullet++;
						if (nextBullet > 9)
						{
							nextBullet = 0;
						}
						if (nextBullet == currBullet)
						{
							break;
						}
						if (spellChangeScript.equippedWeapons[nextBullet])
						{
							break;
						}
					}
					if (nextBullet != currBullet)
					{
						currBullet = nextBullet;
						switchWeaponImage.sprite = spellChangeScript.spellInfo[currBullet].SpellImage;
						bulletsCountText.text = bulletsCount[currBullet].ToString();
						// Keeps the equipped-weapon ID in line with currBullet, and OnPlayerKilled
						// saves that ID.
						spellChangeScript.equippedWeaponID = currBullet;
						if (switchWeaponFlag)
						{
							bulletsCountText.color = bulletRendererColors[1];
							switchWeaponFlag = false;
						}
						else
						{
							bulletsCountText.color = bulletRendererColors[0];
							switchWeaponFlag = true;
						}
					}
					else
					{
						debugText.SendDebugText("No Other Spell is equipped\nEquip spells from Spell section of Pause menu");
					}
				}
			}

			else
			{
				// Empty space: the shared target object moves to the touch point at depth 10. The
				// spell flies there and expires by time rather than by collision.
				emptyGo.transform.position = camera.ScreenToWorldPoint(new Vector3(gesture.position.x, gesture.position.y, 10));
				if (bulletsCount[currBullet] > 0)
				{
					var spellTransform = Instantiate<GameObject>(bulletPrefabs[currBullet]).GetComponent<Transform>();
					bulletsCount[currBullet]--;
					spellTransform.position = new Vector3(0f, -15f, 0f);
					spellTransform.parent = spellContainer.transform;
					var effectSettings = spellTransform.GetComponent<EffectSettings>();
					if (effectSettings != null)
					{
						effectSettings.Target = emptyGo;
						effectSettings.IsHomingMove = false;
						effectSettings.UseMoveVector = false;
						effectSettings.InstanceBehaviour = EffectSettings.DeactivationEnum.DestroyAfterTime;
						if (superPowerBlueEnabled)
						{
							targetSpeed = 2f * spellChangeScript.spellInfo[currBullet].SpellSpeed;
						}
						else
						{
							targetSpeed = spellChangeScript.spellInfo[currBullet].SpellSpeed;
						}
						if (eDificulty)
						{
							targetSpeed *= 1.6f;
						}
						else if (mDificulty)
						{
							targetSpeed *= 1.3f;
						}
						effectSettings.MoveSpeed = targetSpeed;
					}
				}
				else
				{
					debugText.SendDebugText("Dry Spell...\nBuy Counts from Pause Menu");
				}
			}
		}
	}

	/// <summary>
	/// Code 2 is red and code 3 is blue; any other value is ignored. Each pickup refills its bar to
	/// 100, but a drain coroutine starts only if that power was not already on.
	/// </summary>
	public void ProcessSuperPower(int value)
	{
		if (value == 2)
		{
			superPowerRedBarGo.SetActive(true);
			superRedBar.valueCurrent = 100;
			if (!superPowerRedEnabled)
			{
				StartCoroutine(ProcessRedPower());
			}
			superPowerRedEnabled = true;
		}
		else if (value == 3)
		{
			superPowerBlueBarGo.SetActive(true);
			superBlueBar.valueCurrent = 100;
			if (!superPowerBlueEnabled)
			{
				StartCoroutine(ProcessBluePower());
			}
			superPowerBlueEnabled = true;
		}
	}

	/// <summary>
	/// Every scaled second it takes 5 off the bar and restarts itself. From 100 the bar reaches 0
	/// after 20 ticks, and the next tick hides the bar and clears the flag, about 21 seconds in
	/// all. A refill during the drain extends it.
	/// </summary>
	private IEnumerator ProcessRedPower()
	{
		yield return new WaitForSeconds(1f);
		if (superRedBar.valueCurrent > 0)
		{
			superRedBar.valueCurrent -= 5;
			StartCoroutine(ProcessRedPower());
		}
		else
		{
			superPowerRedBarGo.SetActive(false);
			superPowerRedEnabled = false;
		}
	}

	/// <summary>
	/// Same drain as the red power. The blue flag doubles spell speed until it clears.
	/// </summary>
	private IEnumerator ProcessBluePower()
	{
		yield return new WaitForSeconds(1f);
		if (superBlueBar.valueCurrent > 0)
		{
			superBlueBar.valueCurrent -= 5;
			StartCoroutine(ProcessBluePower());
		}
		else
		{
			superPowerBlueBarGo.SetActive(false);
			superPowerBlueEnabled = false;
		}
	}

	private void On_TouchUp(Gesture gesture)
	{
		doTouchProcessing = true;
	}

	/// <summary>
	/// Undoes ProcessPauseButton and ProcessExtraLife. It does nothing unless gamePaused is set,
	/// and it resumes the main track where it was paused.
	/// </summary>
	public void ProcessResumeButton()
	{
		if (gamePaused)
		{
			ProcessAds.resumeEveryPlay();
			Time.timeScale = 1f;
			gameStarted = true;
			gamePaused = false;
			ActivateSpawnners(true);
			GameObjectUtil.Resume();
			if (PauseAudio.isPlaying)
			{
				PauseAudio.Stop();
			}
			if (!MainAudio.isPlaying)
			{
				MainAudio.UnPause();
			}
		}
	}

	/// <summary>
	/// Freezes time, stops the spawners, pauses scene objects and swaps the music. It is ignored
	/// while not playing or while disablePause is set.
	/// </summary>
	public void ProcessPauseButton()
	{
		if (gameStarted && !disablePause)
		{
			ProcessAds.pauseEveryplay();
			Time.timeScale = 0f;
			gameStarted = false;
			gamePaused = true;
			ActivateSpawnners(false);
			GameObjectUtil.Pause();
			if (MainAudio.isPlaying)
			{
				MainAudio.Pause();
			}
			if (!PauseAudio.isPlaying)
			{
				PauseAudio.Play();
			}
		}
	}

	/// <summary>
	/// Same freeze as pause, plus the prompt canvas. It is not gated by disablePause.
	/// </summary>
	public void ProcessExtraLife()
	{
		if (gameStarted)
		{
			ProcessAds.pauseEveryplay();
			Time.timeScale = 0f;
			gameStarted = false;
			gamePaused = true;
			ActivateSpawnners(false);
			GameObjectUtil.Pause();
			if (MainAudio.isPlaying)
			{
				MainAudio.Pause();
			}
			if (!PauseAudio.isPlaying)
			{
				PauseAudio.Play();
			}
			ExtraLifeCanvas.SetActive(true);
		}
	}

	/// <summary>
	/// Clearing the flag means the next drop below 10 health ends the round. Health is refilled
	/// before resuming.
	/// </summary>
	public void ProcessExtraLifeOKButton()
	{
		ProcessAds.uAdsShowAd(null, true);
		killedForFirstTime = false;
		ExtraLifeCanvas.SetActive(false);
		playerHealth = 100;
		ProcessResumeButton();
	}

	/// <summary>
	/// Health 0 with the flag cleared means the first frame after resuming calls OnPlayerKilled
	/// from Update.
	/// </summary>
	public void ProcessExtraLifeCancelButton()
	{
		killedForFirstTime = false;
		ExtraLifeCanvas.SetActive(false);
		playerHealth = 0;
		noAds = true;
		ProcessResumeButton();
	}

	/// <summary>
	/// Prefixes E:, M: or H: for the difficulty to the current rank sentence and attaches that
	/// rank's texture.
	/// </summary>
	public void ProcessFBShareButton()
	{
		string text;
		if (eDificulty)
		{
			text = "E:";
		}
		else if (mDificulty)
		{
			text = "M:";
		}
		else
		{
			text = "H:";
		}
		UM_ShareUtility.FacebookShare(text + bRankShare + " In https://social.example/spellgame", RanksTexture[bRankId]);
	}

	/// <summary>
	/// Same difficulty prefix and rank texture as the other share button, sent to the second share
	/// service.
	/// </summary>
	public void ProcessTwitterShareButton()
	{
		string text;
		if (eDificulty)
		{
			text = "E:";
		}
		else if (mDificulty)
		{
			text = "M:";
		}
		else
		{
			text = "H:";
		}
		UM_ShareUtility.TwitterShare(text + bRankShare + " @spellgame_example", RanksTexture[bRankId]);
	}

	/// <summary>
	/// Restores normal time and resumes scene objects before destroying them. It sends HVRestart to
	/// the spell pool and this object's scripts, then stops the main music so ResetGame restarts it
	/// from the beginning.
	/// </summary>
	public void ProcessRestartButton()
	{
		Time.timeScale = 1f;
		ActivateSpawnners(true);
		GameObjectUtil.Resume();
		GameObjectUtil.DestroyAll();
		spellContainer.BroadcastMessage("HVRestart");
		gameObject.SendMessage("HVRestart");
		GameOverMenuGo.SetActive(false);
		MainAudio.Stop();
		ResetGame();
	}

	public void ProcessRecordButton()
	{
		ProcessAds.showEveryPlayModal();
	}

	/// <summary>
	/// The leaderboard opens only when the game service reports a connected state; otherwise the
	/// button does nothing.
	/// </summary>
	public void ProcessScoreCardButton()
	{
		if (SA_Singleton<UM_GameServiceManager>.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
		{
			SA_Singleton<UM_GameServiceManager>.instance.ShowLeaderBoardUI("JuaLeaderBoard");
		}
	}
}
