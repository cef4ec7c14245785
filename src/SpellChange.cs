/*
 * Runs the in-game spell shop and the super power reward panel. HVRestart rebuilds the ten
 * SpellInfo entries and the equip flags from PlayerPrefs. The shop buttons then change gold,
 * bullet counts and unlock state, which live on the GameManager of the same object.
 * ProcessBackToPause writes that state back to PlayerPrefs, but only after a purchase or a forced
 * spell switch. While the shop is open, a touch-down on an object tagged Enemy fires the selected
 * spell at it. Looping coroutines unlock the diamond and JUA rewards on timers, while the Twitter
 * and Facebook rewards unlock by game count and pay out on a share.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SpellChange : MonoBehaviour 
{
	public Texture2D juaTexture;

	public GameObject SpellChangeCanvasGo;

    public GameObject SuperPowerCanvasGo;

	public GameObject GameCanvas;

	public GameObject PauseCanvas;

	public GameObject DescriptionTextGo;

	public GameObject SpeedTextGo;

	public GameObject PowerTextGo;

	public GameObject SpellTitleTextGo;

	public GameObject CountCost;

	public GameObject TestEnemyGo;

	public GameObject SpellCountTextGo;

	public GameObject SpellLockedGo;

	public GameObject SpellUnlockedGo;

	public GameObject SpellImageGo;

	public GameObject EquippedToggleGo;

	public GameObject GreenLockedGo;

	public GameObject RedLockedGo;

	public GameObject BlueLockedGo;

	public GameObject JuaLockedGo;

	public GameObject TwitterLockedGo;

	public GameObject FaceBookLockedGo;

	public Sprite unlockedSprite;

	public Sprite lockedSprite;

	public GameObject ForwardArrow;

	public GameObject BackwardArrow;

	public Sprite[] WeaponSprites;

	/// <summary>
	/// Loaded from PlayerPrefs in HVRestart. It is updated together with gameManager.currBullet
	/// when unequipping the current spell forces a switch.
	/// </summary>
	public int equippedWeaponID;

	/// <summary>
	/// One flag per spell slot, indexed like spellInfo. The equip toggle edits the slot at
	/// currSpell. ProcessWeaponEquipToggle refuses to clear the flag of the bullet in use unless
	/// another slot stays equipped.
	/// </summary>
	public bool[] equippedWeapons = new bool[10];

	/// <summary>
	/// Rebuilt from scratch on every HVRestart. Only SpellUnlocked, PrimarySpell and SecondarySpell
	/// change after construction.
	/// </summary>
	public SpellInfo[] spellInfo = new SpellInfo[10];

	public GameObject PowerBarGo;

	public GameObject SpeedBarGo;

	private EnergyBar spellPowerBar;

	private EnergyBar spellSpeedBar;

	private GameManager gameManager;

	/// <summary>
	/// Slot indices read from PlayerPrefs that mark the primary and secondary spells. They must lie
	/// in 0..9, because HVRestart indexes spellInfo with them.
	/// </summary>
	private int bullet0;

	private int bullet1;

	private int bulletsUnlocked;

	/// <summary>
	/// Index of the spell shown in the shop. It is kept in 0..9 only because UpdateSpellChangeGUI
	/// hides the arrow that would step past either end.
	/// </summary>
	private int currSpell;

	private bool spellChangeStarted;

	/// <summary>
	/// Debounce flag: a touch-down clears it and only a touch-up sets it again, so holding a finger
	/// down fires at most one bullet.
	/// </summary>
	private bool doTouchProcessing;

	/// <summary>
	/// Set when a forced switch changes gameManager.currBullet, so that ProcessBackToPause saves
	/// the new bullet selection.
	/// </summary>
	private bool spellSwitched;

	/// <summary>
	/// Set by any purchase, so that ProcessBackToPause saves gold, unlocks and every bullet count.
	/// </summary>
	private bool moneySpent;

	private Text SpellTitleText;

	private Text SpellSpeedText;

	private Text SpellPowerText;

	private Text SpellDescriptionText;

	private Text SpellCountCostText;

	private Text SpellCountText;

	private Image SpellWeaponImage;

	private Image greenLockedImage;

	private Image redLockedImage;

	private Image blueLockedImage;

	private Image juaLockedImage;

	private Image twitterLockedImage;

	private Image fbLockedImage;

	/// <summary>
	/// True means the reward cannot be claimed yet. A timer coroutine clears the flag, and claiming
	/// the reward in GiveSuperPower sets it again.
	/// </summary>
	private bool greenLocked;

	private bool redLocked;

	private bool blueLocked;

	private bool juaLocked;

	private DebugText debugText;

	private Toggle equippedToggle;

	/// <summary>
	/// Integer flags mirrored in PlayerPrefs: 1 means the share reward is locked or already
	/// claimed, 0 means it can be claimed.
	/// </summary>
	private int twitterLocked;
	private int facebookLocked;

    void Awake()
    {
        // Hides the shop and shows the game canvas, so play starts outside the spell screen. The
        // test enemy stays inactive until the shop opens.
        spellChangeStarted = false;

        SpellChangeCanvasGo.SetActive(false);

        GameCanvas.SetActive(true);

        PauseCanvas.SetActive(false);

        TestEnemyGo.SetActive(false);

        Debug.Log("Format: " + juaTexture.format);
    }

	void Start()
	{
		SpellChangeCanvasGo.SetActive(false);
        SuperPowerCanvasGo.SetActive(false);
		// GameManager and DebugText are looked up on this same GameObject, so both components must
		// sit beside this one.
		gameManager = gameObject.GetComponent<GameManager>();

		SpellTitleText = SpellTitleTextGo.GetComponent<Text>();
		SpellSpeedText = SpeedTextGo.GetComponent<Text>();
		SpellPowerText = PowerTextGo.GetComponent<Text>();
		SpellDescriptionText = DescriptionTextGo.GetComponent<Text>();
		SpellCountCostText = CountCost.GetComponent<Text>();
		debugText = gameObject.GetComponent<DebugText>();
		SpellCountText = SpellCountTextGo.GetComponent<Text>();
		SpellWeaponImage = SpellImageGo.GetComponent<Image>();
		equippedToggle = EquippedToggleGo.GetComponent<Toggle>();
		greenLockedImage = GreenLockedGo.GetComponent<Image>();
		redLockedImage = RedLockedGo.GetComponent<Image>();
		blueLockedImage = BlueLockedGo.GetComponent<Image>();
		juaLockedImage = JuaLockedGo.GetComponent<Image>();
		spellSpeedBar = SpeedBarGo.GetComponent<EnergyBar>();
		spellPowerBar = PowerBarGo.GetComponent<EnergyBar>();
		twitterLockedImage = TwitterLockedGo.GetComponent<Image>();
		fbLockedImage = FaceBookLockedGo.GetComponent<Image>();

		// All four timed rewards start locked. Each coroutine unlocks its reward after its first
		// wait.
		greenLocked = true;
        redLocked = true;
        blueLocked = true;
        juaLocked = true;

		StartCoroutine(GreenDiamondCoroutine());
		StartCoroutine(RedDiamondCoroutine());
		StartCoroutine(BlueDiamondCoroutine());
		StartCoroutine(JuaCoroutine());

        // Called last, because it assigns sprites through twitterLockedImage and fbLockedImage,
        // which the lines above resolve.
        HVRestart();
	}

	public void HVRestart()
	{
		// A count of 0 is treated as the first game, so defaults are used instead of stored values
		// that may not exist yet.
		int gameCounter = PlayerPrefs.GetInt("GamesCount");

		if(gameCounter == 0)
		{
			bulletsUnlocked = 4;
			bullet0 = 0;
			bullet1 = 1;

			twitterLocked = 1;
			facebookLocked = 1;

			PlayerPrefs.SetInt("twitterLocked", 1);
			PlayerPrefs.SetInt("facebookLocked", 1);

		}
		else
		{
			bulletsUnlocked = PlayerPrefs.GetInt("BulletsUnlocked");
			bullet0 = PlayerPrefs.GetInt("Bullet0");
			bullet1 = PlayerPrefs.GetInt("Bullet1");
			twitterLocked = PlayerPrefs.GetInt("twitterLocked");
			facebookLocked = PlayerPrefs.GetInt("facebookLocked");

			// A stored value of 2 or less is raised to 4, so at least the first four spells always
			// start unlocked.
			if(bulletsUnlocked <=2)
			{
				bulletsUnlocked = 4;
			}
		}

		// Checked apart from the first-game branch. Reaching exactly the fifth game opens the
		// Facebook reward and the tenth game opens the Twitter reward, and other counts leave the
		// stored flags as they are.
		if(gameCounter == 5)
		{
			facebookLocked = 0;
			PlayerPrefs.SetInt("facebookLocked", 0);
		}
		else if(gameCounter == 10)
		{
			twitterLocked = 0;
			PlayerPrefs.SetInt("twitterLocked", 0);
		}

        if (twitterLocked == 1)
        {
            twitterLockedImage.sprite = lockedSprite;
        }
        else
        {
            twitterLockedImage.sprite = unlockedSprite;
        }
        if (facebookLocked == 1)
        {
            fbLockedImage.sprite = lockedSprite;
        }
        else
        {
            fbLockedImage.sprite = unlockedSprite;
        }

		// Each entry takes its speed and power from fixed values and its count from PlayerPrefs.
		// WeaponSprites must hold at least ten sprites.
		spellInfo[0] = new SpellInfo(0, "1.  NAGA-ASTRA", 8, 25,
			PlayerPrefs.GetInt("BulletsCount0"), WeaponSprites[0]);

		spellInfo[1] = new SpellInfo(1, "2.  VARUNA-ASTRA", 10, 30,
			PlayerPrefs.GetInt("BulletsCount1"), WeaponSprites[1]);

		spellInfo[2] = new SpellInfo(2, "3.  AGNI-ASTRA", 12, 40,
			PlayerPrefs.GetInt("BulletsCount2"), WeaponSprites[2]);

		spellInfo[3] = new SpellInfo(3, "4.  VAJRA-ASTRA", 14, 45,
			PlayerPrefs.GetInt("BulletsCount3"), WeaponSprites[3]);

		spellInfo[4] = new SpellInfo(4, "5.  BHARGAVA-ASTRA", 16, 50,
			PlayerPrefs.GetInt("BulletsCount4"), WeaponSprites[4]);

		spellInfo[5] = new SpellInfo(5, "6.  SUDHARSHANA CHAKRA", 20, 60,
			PlayerPrefs.GetInt("BulletsCount5"), WeaponSprites[5]);

		spellInfo[6] = new SpellInfo(6, "7.  TRISHUL", 30, 65,
			PlayerPrefs.GetInt("BulletsCount6"), WeaponSprites[6]);

		spellInfo[7] = new SpellInfo(7, "8.  NARASIMHA-ASTRA", 40, 70,
			PlayerPrefs.GetInt("BulletsCount7"), WeaponSprites[7]);

		spellInfo[8] = new SpellInfo(8, "9.  BHAUM-ASTRA", 50, 80,
			PlayerPrefs.GetInt("BulletsCount8"), WeaponSprites[8]);

		spellInfo[9] = new SpellInfo(9, "10. BRAHMA-ASTRA", 60, 100,
			PlayerPrefs.GetInt("BulletsCount9"), WeaponSprites[9]);

		// Unlocks slots 0 to bulletsUnlocked-1. For example, a stored value of 6 unlocks spells 0
		// through 5.
		for(int i=0; i<bulletsUnlocked; i++)
		{
			spellInfo[i].SpellUnlocked = true;
		}

		for(int i=0; i < 10; i++)
		{
			// The first game equips only spells 0 and 1. Later games read Equipped0 to Equipped9,
			// where any nonzero value counts as equipped.
			if(gameCounter == 0)
			{
				if(i<2)
				{
					equippedWeapons[i] = true;
				}
				else
				{
					equippedWeapons[i] = false;
				}
			}
			else if(PlayerPrefs.GetInt("Equipped" + i.ToString()) != 0)
			{
				equippedWeapons[i] = true;
			}
			else
			{
				equippedWeapons[i] = false;
			}
		}

		equippedWeaponID = PlayerPrefs.GetInt("EquippedWeaponID");

		spellInfo[bullet0].PrimarySpell = true;
		spellInfo[bullet1].SecondarySpell = true;

		currSpell = 0;

		spellChangeStarted = false;

        doTouchProcessing = true;

		moneySpent = false;

		spellSwitched = false;
	}

    public void ProcessShopButton()
    {
    }

    public void ProcessComingSoonExit()
    {
    }

	public void ProcessSpellChange()
	{
        // Unpauses time while the shop is open, so the test enemy and any fired effects move.
        // ProcessBackToPause sets the scale back to 0.
        Time.timeScale = 1.0f;

		spellChangeStarted = true;

		SpellChangeCanvasGo.SetActive(true);

		GameCanvas.SetActive(false);

		PauseCanvas.SetActive(false);

		TestEnemyGo.SetActive(true);

		UpdateSpellChangeGUI();
	}

	public void UpdateSpellChangeGUI()
	{
		SpellTitleText.text = spellInfo[currSpell].SpellTitle;

		SpellWeaponImage.sprite = spellInfo[currSpell].SpellImage;

        // Speed is a float but the bar takes an int, so any fraction is truncated; a speed of 8
        // shows as 8.
        spellSpeedBar.valueCurrent = (int)spellInfo[currSpell].SpellSpeed;

        spellPowerBar.valueCurrent = spellInfo[currSpell].SpellPower;

		// The count comes from gameManager.bulletsCount and not from SpellInfo.SpellCount, so it
		// reflects purchases made this session.
		SpellCountText.text = "Count:      " + gameManager.bulletsCount[currSpell].ToString();

		SpellDescriptionText.text = spellInfo[currSpell].SpellDescription;

		SpellCountCostText.text = "BUY COUNT: " + spellInfo[currSpell].CountCost;

		if(spellInfo[currSpell].SpellUnlocked)
		{
			SpellLockedGo.SetActive(false);
			SpellUnlockedGo.SetActive(true);
		}
		else
		{
			SpellLockedGo.SetActive(true);
			SpellUnlockedGo.SetActive(false);
		}

		if(equippedWeapons[currSpell])
		{
			equippedToggle.isOn = true;
		}
		else
		{
			equippedToggle.isOn = false;
		}

        // Hiding the arrow at slot 0 or slot 9 is what keeps currSpell in range, because
        // ProcessForwardSpell and ProcessBackwardSpell do not clamp the index.
        if(currSpell == 0)
        {
            BackwardArrow.SetActive(false);
            ForwardArrow.SetActive(true);
        }
        else if(currSpell == 9)
        {
            BackwardArrow.SetActive(true);
            ForwardArrow.SetActive(false);
        }
        else
        {
            BackwardArrow.SetActive(true);
            ForwardArrow.SetActive(true);
        }
	}

	public void ProcessWeaponEquipToggle(bool value)
	{
		// A guard is needed only when unequipping the spell currently fired. Unequipping any other
		// slot falls straight through to the assignment at the end.
		if((value == false) && (currSpell == gameManager.currBullet))
		{
			int nextBullet = gameManager.currBullet;
			bool alternateEquipPresent = false;

			// Walks forward with wraparound from the current bullet. For example, with currBullet
			// 9 it checks 0, 1 and so on. It stops at the first equipped slot, or when it comes
			// back round to the current bullet.
			for(int i=0; i<10; i++)
			{
				nextBullet++;
				if(nextBullet > 9)
				{
					nextBullet = 0;
				}

				if(nextBullet == gameManager.currBullet)
				{
					break;
				}

				if(equippedWeapons[nextBullet])
				{
					alternateEquipPresent = true;
					break;
				}
			}

			if(alternateEquipPresent)
			{
				gameManager.currBullet = nextBullet;
				equippedWeaponID = nextBullet;
				spellSwitched = true;
			}
			else
			{
				// No other slot is equipped, so the toggle is set back on and the flag is left
				// unchanged.
				debugText.SendDebugText("Atleast one spell has to be equipped");
				equippedToggle.isOn = true;
				return;
			}
		}

		equippedWeapons[currSpell] = value;
	}

	public void ProcessForwardSpell()
	{
		currSpell++;
		UpdateSpellChangeGUI();
	}

	public void ProcessBackwardSpell()
	{
		currSpell--;
		UpdateSpellChangeGUI();
	}

	public void ProcessBuySpell()
	{
		// Spells must be bought in order. Buying spell 4 is refused while any of spells 0 to 3 is
		// still locked.
		for(int i=0; i<currSpell; i++)
		{
			if(!spellInfo[i].SpellUnlocked)
			{
				debugText.SendDebugText("Make Sure you have unlocked all the previous spells");
				return;
			}
		}

		// With 6000 gold and a SpellCost of 5000, buying spell 4 leaves 1000 gold and sets
		// gameManager.bulletsUnlocked to 5. It also adds 100 to that spell's count.
		if((!spellInfo[currSpell].SpellUnlocked) && (gameManager.playerGold >= spellInfo[currSpell].SpellCost))
		{
			gameManager.playerGold -= spellInfo[currSpell].SpellCost;
			gameManager.bulletsUnlocked = currSpell + 1;
			gameManager.bulletsCount[currSpell] += 100;
			spellInfo[currSpell].SpellUnlocked = true;

			SpellLockedGo.SetActive(false);
			SpellUnlockedGo.SetActive(true);

			moneySpent = true;

			gameManager.UpdateGold();

			SpellCountText.text = "Count:      " + gameManager.bulletsCount[currSpell].ToString();

			debugText.SendDebugText("Spell is successfully unlocked");
		}
		else if(spellInfo[currSpell].SpellUnlocked)
		{
			debugText.SendDebugText("Spell is already unlocked");
		}
		else
		{
			debugText.SendDebugText("Not enough JUA");
		}
	}

	public void ProcessBuyCount()
	{
		// One purchase spends CountCost (500 by default) for 500 more bullets. A video ad is shown
		// before the gold is deducted.
		if((spellInfo[currSpell].SpellUnlocked) && (gameManager.playerGold >= spellInfo[currSpell].CountCost))
		{
			ProcessAds.showVideo();
			gameManager.playerGold -= spellInfo[currSpell].CountCost;
			gameManager.bulletsCount[currSpell] += 500;

			moneySpent = true;

			gameManager.UpdateGold();

			SpellCountText.text = "Count:      " + gameManager.bulletsCount[currSpell].ToString();
		}
		else if(!spellInfo[currSpell].SpellUnlocked)
		{
			debugText.SendDebugText("Spell is locked, buy the spell before buying the count");
		}
		else
		{
			debugText.SendDebugText("Not enough JUA");
		}
	}

	public void ProcessBackToPause()
	{
        // Returning to the pause menu freezes time again.
        Time.timeScale = 0;

        spellChangeStarted = false;

		SpellChangeCanvasGo.SetActive(false);

		GameCanvas.SetActive(true);

		PauseCanvas.SetActive(true);

		TestEnemyGo.SetActive(false);

		// PlayerPrefs are written only when something changed, and both flags are cleared
		// afterwards. The bullet selection keys are written by either branch, so a purchase
		// combined with a switch writes them twice with the same values.
		if(moneySpent)
		{
			PlayerPrefs.SetInt("GoldRemains", gameManager.playerGold);
			PlayerPrefs.SetInt("BulletsUnlocked", gameManager.bulletsUnlocked);
			PlayerPrefs.SetInt("Bullet0", gameManager.bullet0);
			PlayerPrefs.SetInt("Bullet1", gameManager.bullet1);
			PlayerPrefs.SetInt("CurrBullet", gameManager.currBullet);
			PlayerPrefs.SetInt("BulletsCount0", gameManager.bulletsCount[0]);
			PlayerPrefs.SetInt("BulletsCount1", gameManager.bulletsCount[1]);
			PlayerPrefs.SetInt("BulletsCount2", gameManager.bulletsCount[2]);
			PlayerPrefs.SetInt("BulletsCount3", gameManager.bulletsCount[3]);
			PlayerPrefs.SetInt("BulletsCount4", gameManager.bulletsCount[4]);
			PlayerPrefs.SetInt("BulletsCount5", gameManager.bulletsCount[5]);
			PlayerPrefs.SetInt("BulletsCount6", gameManager.bulletsCount[6]);
			PlayerPrefs.SetInt("BulletsCount7", gameManager.bulletsCount[7]);
			PlayerPrefs.SetInt("BulletsCount8", gameManager.bulletsCount[8]);
			PlayerPrefs.SetInt("BulletsCount9", gameManager.bulletsCount[9]);
		}

		if(spellSwitched)
		{
			PlayerPrefs.SetInt("Bullet0", gameManager.bullet0);
			PlayerPrefs.SetInt("Bullet1", gameManager.bullet1);
			PlayerPrefs.SetInt("CurrBullet", gameManager.currBullet);
		}

		moneySpent = false;
		spellSwitched = false;
	}

	public void ProcessPause()
	{
	}

	public void ProcessResume()
	{
	}

	public void ProcessRestart()
	{
	}

	void OnEnable () 	
	{
		// The handlers are attached while the component is enabled and removed when it is
		// destroyed.
		EasyTouch.On_TouchDown += On_TouchDown;
        EasyTouch.On_TouchUp += On_TouchUp;
	}


	void OnDestroy () 
	{
		EasyTouch.On_TouchDown -= On_TouchDown;
        EasyTouch.On_TouchUp -= On_TouchUp;
	}

	private void On_TouchDown(Gesture gesture)
	{
		// Fires only while the shop is open and no earlier touch is still held down.
		if(spellChangeStarted && (doTouchProcessing == true))
        {
            doTouchProcessing = false;

			if((gesture.pickedObject != null) && (gesture.pickedObject.tag == "Enemy"))
			{
				// The prefab is picked by currSpell, so gameManager.bulletPrefabs must follow the
				// same slot order as spellInfo.
				Transform newTransform = Instantiate(gameManager.bulletPrefabs[currSpell]).GetComponent<Transform>();

                // The shot spawns at a fixed point and relies on homing to reach the tapped enemy.
                // Without EffectSettings it just stays at that point.
                newTransform.position = new Vector3(10, 7, 0);

                EffectSettings settings = newTransform.GetComponent<EffectSettings>();

                if (settings != null)
                {
                    settings.Target = gesture.pickedObject;
                    settings.IsHomingMove = true;
                    settings.UseMoveVector = false;
                    settings.InstanceBehaviour = EffectSettings.DeactivationEnum.DestroyAfterCollision;
                }
			}
        }
	}

	private void On_TouchUp(Gesture gesture)
	{
        doTouchProcessing = true;
	}

    public void ProcessSuperPowerButton()
    {
        SuperPowerCanvasGo.SetActive(true);

        GameCanvas.SetActive(false);

        PauseCanvas.SetActive(false);
    }

    public void ProcessExitSuperPowerButton()
    {
        SuperPowerCanvasGo.SetActive(false);

        GameCanvas.SetActive(true);

        PauseCanvas.SetActive(true);

        debugText.SendDebugText(string.Empty);
    }

    public void ProcessViewSuperPower(int value)
    {
		bool itemPresent = true;
		bool viewAd = true;

        // Values 1 to 4 are timed rewards that need their lock cleared and a completed rewarded
        // ad. Values 5 and 6 are share rewards that skip the ad. Any other value only shows a
        // message.
        if (value == 1)
        {
			if(greenLocked)
			{
				debugText.SendDebugText("Green Diamond is not yet unlocked");
				return;
			}
		}
        else if (value == 2)
        {
			if(redLocked)
			{
				debugText.SendDebugText("Red Diamond is not yet unlocked");
				return;
			}
		}
        else if (value == 3)
        {
			if(blueLocked)
			{
				debugText.SendDebugText("Blue Diamond is not yet unlocked");
				return;
			}
		}
		else if(value == 4)
		{
			if(juaLocked)
			{
				debugText.SendDebugText("Jua is not yet unlocked");
				return;
			}
		}
		else if(value == 5)
		{
			if(twitterLocked == 0)
			{
				viewAd = false;
				// The share pays 2500 gold right away and locks the reward again in both memory
				// and PlayerPrefs, so it can be claimed once per unlock.
				UM_ShareUtility.TwitterShare("Having fun playing this awesome space adventure @spacegame_studio", juaTexture);
				gameManager.playerGold += 2500;
				twitterLocked = 1;
				twitterLockedImage.sprite = lockedSprite;
				PlayerPrefs.SetInt("twitterLocked", 1);
			}
			else
			{
				debugText.SendDebugText("Twitter reward is not yet unlocked");
				return;
			}
		}
		else if(value == 6)
		{
			if(facebookLocked == 0)
			{
				viewAd = false;
				UM_ShareUtility.FacebookShare("Having fun playing this awesome space adventure https://game-page.example", juaTexture);
				gameManager.playerGold += 2500;
				facebookLocked = 1;
				fbLockedImage.sprite = lockedSprite;
				PlayerPrefs.SetInt("facebookLocked", 1);
			}
			else
			{
				debugText.SendDebugText("Facebook reward is not yet unlocked");
				return;
			}
		}
        else
        {
            debugText.SendDebugText("Super Power is not yet unlocked");
            return;
		}

		if(viewAd)
		{
			// The reward is granted only if the ad call returns true and rewardedVideoCompleted is
			// also set. Otherwise the reward stays unlocked for another try.
			itemPresent = ProcessAds.ShowRewardedVideo() && ProcessAds.rewardedVideoCompleted;

			if(itemPresent)
			{
				debugText.SendDebugText("Thanks for watching the Ad");
				GiveSuperPower(value);
			}
			else
			{
				debugText.SendDebugText("Ad is not viewed");
			}
		}
    }

	public void GiveSuperPower(int value)
	{
        // Each branch locks its reward again after granting it. Its coroutine unlocks it on the
        // next timer cycle. Values outside 1 to 4 do nothing here.
        if (value == 1)
        {
			gameManager.playerHealth = 100;
			greenLocked = true;
			greenLockedImage.sprite = lockedSprite;
        }
        else if (value == 2)
        {
			redLocked = true;
			redLockedImage.sprite = lockedSprite;
			gameManager.ProcessSuperPower(2);
        }
        else if (value == 3)
        {
			blueLocked = true;
			blueLockedImage.sprite = lockedSprite;
			gameManager.ProcessSuperPower(3);
		}
		else if(value ==4)
		{
			gameManager.playerGold += 500;
			gameManager.UpdateGold();
			juaLocked = true;
			juaLockedImage.sprite = lockedSprite;
		}
	}

	private IEnumerator GreenDiamondCoroutine()
	{
		// WaitForSeconds follows Time.timeScale, so time spent paused at scale 0 does not count
		// toward the 600 seconds.
		yield return new WaitForSeconds(600);
		greenLocked = false;
		greenLockedImage.sprite = unlockedSprite;
		debugText.SendDebugText("Unlocked Green Diamond... \nGo to super power section of Pause menu.");
		// Starts a fresh copy for the next cycle, so the reward unlocks again every interval
		// whether or not it was claimed. The red, blue and JUA coroutines below work the same way.
		StartCoroutine(GreenDiamondCoroutine());

	}

	private IEnumerator RedDiamondCoroutine()
	{
		yield return new WaitForSeconds(480);
		redLocked = false;
		redLockedImage.sprite = unlockedSprite;
		debugText.SendDebugText("Unlocked Red Diamond... \nGo to super power section of Pause menu.");
		StartCoroutine(RedDiamondCoroutine());

	}

	private IEnumerator BlueDiamondCoroutine()
	{
		yield return new WaitForSeconds(300);
		blueLocked = false;
		blueLockedImage.sprite = unlockedSprite;
		debugText.SendDebugText("Unlocked Blue Diamond... \nGo to super power section of Pause menu.");
		StartCoroutine(BlueDiamondCoroutine());

	}

	private IEnumerator JuaCoroutine()
	{
		// Unlike the diamond coroutines, this one only swaps the sprite and sends no message.
		yield return new WaitForSeconds(300);
		juaLocked = false;
		juaLockedImage.sprite = unlockedSprite;
		StartCoroutine(JuaCoroutine());

	}
}
