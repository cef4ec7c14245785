/*
 * Checks the spell shop, the equip toggles, test firing, and the super-power and sharing rewards.
 * Each test seeds PlayerPrefs through Start, then drives the game with commands. Most tests first
 * call OpenShop, which goes from pause to the spell screen and steps through spells. The tests
 * then assert on text, sprites, canvas visibility, GameManager fields and saved prefs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SpellChangeTests : Play
{
	/// <summary>
	/// Spell positions are zero-based, so OpenShop(4) shows the fifth spell; a count of 0 gives an
	/// empty array and no steps.
	/// </summary>
	private static void OpenShop(int forward)
	{
		Do("press ProcessPauseButton", "press ProcessSpellChange");
		Do(Enumerable.Repeat("press ProcessForwardSpell", forward).ToArray());
	}

	[Fact]
	public void Job14_SpellShop()
	{
		Start("GamesCount=1", "GoldRemains=600", "BulletsCount0=40", "Equipped0=1");
		OpenShop(0);
		Assert.Equal((true, false, true, 1f), (Find("SpellChangeCanvas").activeSelf, Find("GameCanvas").activeSelf, Find("TestAsteroid").activeSelf, Time.timeScale));
		Assert.Equal(("1.  NAGA-ASTRA", "Spell1", "Count:      40", "BUY COUNT: 500"), (Shown("SpellTitle"), Sprite("SpellImage"), Shown("Count"), Shown("CountCost")));
		Assert.Equal((8, 25), (Find("SpeedBar").GetComponent<EnergyBar>().valueCurrent, Find("PowerBar").GetComponent<EnergyBar>().valueCurrent));
		Assert.Equal((false, true, true, false), (Find("BackwardArrow").activeSelf, Find("ForwardArrow").activeSelf, Find("SpellUnlocked").activeSelf, Find("SpellLocked").activeSelf));
		Assert.True(Find("Equipped").GetComponent<Toggle>().isOn);
		// Nine forward steps from the first spell reach the tenth and last one, where the forward
		// arrow hides.
		Do(Enumerable.Repeat("press ProcessForwardSpell", 9).ToArray());
		Assert.Equal(("10. BRAHMA-ASTRA", true, false, true), (Shown("SpellTitle"), Find("BackwardArrow").activeSelf, Find("ForwardArrow").activeSelf, Find("SpellLocked").activeSelf));
		Assert.False(Find("Equipped").GetComponent<Toggle>().isOn);
		Do("press ProcessBackToPause");
		Assert.Equal((false, true, true, 0f), (Find("SpellChangeCanvas").activeSelf, Find("PauseCanvas").activeSelf, Find("GameCanvas").activeSelf, Time.timeScale));
		Assert.Equal(0, PlayerPrefs.GetInt("BulletsUnlocked"));
		Do("press ProcessSpellChange");
		// Nine backward steps return to the first spell, where the backward arrow hides.
		Do(Enumerable.Repeat("press ProcessBackwardSpell", 9).ToArray());
		Assert.Equal(("1.  NAGA-ASTRA", false), (Shown("SpellTitle"), Find("BackwardArrow").activeSelf));
		Do("press ProcessBuyCount", "press ProcessBackToPause");
		// 600 gold minus the 500 shown as BUY COUNT leaves 100, and the count goes from 40 to 540.
		Assert.Equal((100, 540, 4), (PlayerPrefs.GetInt("GoldRemains"), PlayerPrefs.GetInt("BulletsCount0"), PlayerPrefs.GetInt("BulletsUnlocked")));
	}

	[Fact]
	public void Job15_BuySpell()
	{
		GameManager game = Start("GamesCount=1", "GoldRemains=6000", "BulletsUnlocked=4");
		OpenShop(4);
		Do("press ProcessBuySpell");
		// 6000 minus 1000 means the fifth spell cost 5000 here; bulletsUnlocked goes from 4 to 5
		// and the new spell starts with 100 count.
		Assert.Equal((1000, 5, 100, "Spell is successfully unlocked"), (game.playerGold, game.bulletsUnlocked, game.bulletsCount[4], Shown("DebugText")));
		Assert.Equal(("1000", "Count:      100", true), (Shown("JuaCount"), Shown("Count"), Find("SpellUnlocked").activeSelf));
		Do("press ProcessBuySpell");
		Assert.Equal("Spell is already unlocked", Shown("DebugText"));
		Do("press ProcessForwardSpell", "press ProcessBuySpell");
		// With 1000 gold the sixth spell is refused for price, and the gold is unchanged.
		Assert.Equal((1000, "Not enough JUA"), (game.playerGold, Shown("DebugText")));
		game.playerGold = 9000;
		Do("press ProcessForwardSpell", "press ProcessBuySpell");
		// With enough gold, the seventh spell is still refused because the sixth was never bought.
		Assert.Equal((9000, "Make Sure you have unlocked all the previous spells"), (game.playerGold, Shown("DebugText")));
	}

	[Fact]
	public void Job16_BuyCounts()
	{
		GameManager game = Start("GamesCount=1", "GoldRemains=900");
		OpenShop(0);
		// A successful count purchase logs Unity Ads output; 900 minus 500 leaves 400, and the
		// count becomes 500.
		Assert.Contains("Unity Ads", Do("press ProcessBuyCount"));
		Assert.Equal((400, 500, "Count:      500"), (game.playerGold, game.bulletsCount[0], Shown("Count")));
		Do("press ProcessBuyCount");
		// 400 is below the 500 price, so the second purchase fails and the gold stays the same.
		Assert.Equal((400, "Not enough JUA"), (game.playerGold, Shown("DebugText")));
		game.playerGold = 900;
		Do("press ProcessForwardSpell", "press ProcessForwardSpell", "press ProcessForwardSpell", "press ProcessForwardSpell", "press ProcessBuyCount");
		// Four forward steps reach a locked spell; count purchases there are refused without
		// spending anything.
		Assert.Equal((900, "Spell is locked, buy the spell before buying the count"), (game.playerGold, Shown("DebugText")));
	}

	[Fact]
	public void Job17_EquipToggle()
	{
		GameManager game = Start();
		OpenShop(1);
		Do("press ProcessWeaponEquipToggle false", "press ProcessBackwardSpell");
		Find("Equipped").GetComponent<Toggle>().isOn = false;
		// After index 1 is unequipped, switching off index 0 is refused because it is the last
		// equipped spell, and the toggle is turned back on.
		Do("press ProcessWeaponEquipToggle false");
		Assert.Equal(new[] { true, false }, Shop.equippedWeapons.Take(2));
		Assert.Equal("Atleast one spell has to be equipped", Shown("DebugText"));
		Assert.True(Find("Equipped").GetComponent<Toggle>().isOn);
		Do("press ProcessForwardSpell", "press ProcessForwardSpell", "press ProcessWeaponEquipToggle true", "press ProcessBackwardSpell", "press ProcessBackwardSpell", "press ProcessWeaponEquipToggle false");
		Assert.Equal(new[] { false, false, true }, Shop.equippedWeapons.Take(3));
		// Equipping index 2 and then dropping index 0 leaves only index 2, and both the current
		// bullet and the equipped ID follow it to 2.
		Assert.Equal((2, 2), (game.currBullet, Shop.equippedWeaponID));
	}

	[Fact]
	public void Job18_TestFire()
	{
		Start();
		OpenShop(2);
		// The shop shows the third spell, and tapping Enemy fires it as a homing effect aimed at
		// TestAsteroid.
		Do("tap Enemy");
		EffectSettings spell = Spells().Single();
		Assert.Equal(("AGNI-ASTRA", true), (spell.gameObject.name, spell.IsHomingMove));
		Assert.Same(Find("TestAsteroid"), spell.Target);
	}

	[Fact]
	public void Job19_SuperPowers()
	{
		GameManager game = Start("DIFICULTY=1");
		Do("wait 299", "press ProcessPauseButton", "press ProcessSuperPowerButton");
		Assert.Equal((true, false, false), (Find("SuperPowerCanvas").activeSelf, Find("PauseCanvas").activeSelf, Find("GameCanvas").activeSelf));
		Do("press ProcessViewSuperPower 3");
		// Viewing index 3 before it unlocks only sets a message, and the blue power stays off.
		Assert.Equal(("Blue Diamond is not yet unlocked", false), (Shown("DebugText"), game.superPowerBlueEnabled));
		Do("press ProcessExitSuperPowerButton", "press ProcessResumeButton", "wait 2");
		Assert.Equal(("Unlocked", "Unlocked", "Locked"), (Sprite("BlueDiamond"), Sprite("JuaReward"), Sprite("RedDiamond")));
		Do("wait 180");
		Assert.Equal(("Unlocked", "Locked"), (Sprite("RedDiamond"), Sprite("GreenDiamond")));
		Assert.StartsWith("Unlocked Red Diamond", Shown("DebugText"));
		Do("wait 120", "press ProcessPauseButton", "press ProcessSuperPowerButton");
		game.playerHealth = 30;
		int gold = game.playerGold;
		// Each power from 1 to 4 is claimed in one capture; the results show health restored from
		// 30 to 100, red and blue enabled and 500 gold added.
		string log = Do("press ProcessViewSuperPower 1", "press ProcessViewSuperPower 2", "press ProcessViewSuperPower 3", "press ProcessViewSuperPower 4");
		Assert.Contains("Chartboost: showing rewarded video", log);
		Assert.Equal((100, true, true, gold + 500), (game.playerHealth, game.superPowerRedEnabled, game.superPowerBlueEnabled, game.playerGold));
		// Every claimed reward locks again afterwards, so each can be used only once.
		Assert.All(new[] { "GreenDiamond", "RedDiamond", "BlueDiamond", "JuaReward" }, name => Assert.Equal("Locked", Sprite(name)));
		Do("press ProcessViewSuperPower 1");
		Assert.Equal("Green Diamond is not yet unlocked", Shown("DebugText"));
		Do("press ProcessExitSuperPowerButton");
		// Leaving the super-power screen clears DebugText and returns to the pause canvas.
		Assert.Equal((false, "", true), (Find("SuperPowerCanvas").activeSelf, Shown("DebugText"), Find("PauseCanvas").activeSelf));
	}

	[Theory]
	[InlineData(5, 6, "FacebookReward", "Facebook share")]
	[InlineData(10, 5, "TwitterReward", "Twitter share")]
	public void SharingRewardsUnlockAfterGames(int games, int reward, string image, string share)
	{
		// Five games unlock the Facebook reward at index 6; ten games unlock the Twitter reward at
		// index 5.
		GameManager game = Start("GamesCount=" + games, "GoldRemains=600");
		Assert.Equal("Unlocked", Sprite(image));
		Assert.Contains(share, Do("press ProcessViewSuperPower " + reward));
		// 600 plus 2500 gives 3100, and the matching locked pref is saved as 1.
		Assert.Equal((3100, "Locked", 1), (game.playerGold, Sprite(image), PlayerPrefs.GetInt(image == "TwitterReward" ? "twitterLocked" : "facebookLocked")));
		string again = Do("press ProcessViewSuperPower " + reward);
		// A second claim plays no video, and the message is built from the first word of the share
		// text, such as "Facebook reward is not yet unlocked".
		Assert.Equal((false, share.Split(' ')[0] + " reward is not yet unlocked"), (again.Contains("rewarded video"), Shown("DebugText")));
	}
}
