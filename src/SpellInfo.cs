/*
 * Holds the display data and state for one spell slot. SpellChange builds ten of these in
 * HVRestart and reads them to drive the shop screen.
 */
using UnityEngine;

public class SpellInfo {

	public int SpellID;

	public string SpellTitle;

	public float SpellSpeed;

	public int SpellPower;

	public bool SpellUnlocked;

	public int SpellCount;

	public bool PrimarySpell;

	public bool SecondarySpell;

	public int SpellCost;

	public int CountCost;

	/// <summary>
	/// The constructor does not set this, so it stays null unless assigned elsewhere.
	/// </summary>
	public string SpellDescription;

	public Sprite SpellImage;

	public SpellInfo(int SpellID, string SpellTitle, float SpellSpeed,int SpellPower,
		int SpellCount, Sprite SpellImage)
	{
		this.SpellID = SpellID;
		this.SpellTitle = SpellTitle;
		this.SpellSpeed = SpellSpeed;
		this.SpellPower = SpellPower;
		this.SpellCount = SpellCount;
		this.SpellImage = SpellImage;
		this.SpellUnlocked = false;
		this.PrimarySpell = false;
		this.SecondarySpell  = false;
		// Every spell gets the same prices: 5000 to unlock and 500 per bought count.
		this.SpellCost = 5000;
		this.CountCost = 500;
	}
}
