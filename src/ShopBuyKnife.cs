/*
 * Drives one shop button whose goods are chosen by tovarName. On enable it subscribes Click and
 * sets the button's look from CharParameters: normal, gray when price is above Money, or disabled
 * when a one-time item is already owned or armor is full. Click charges the price only if Money
 * covers it. One-time items then lock the button. Ammo, rockets, aid kits and energetics add to
 * stock instead, then rerun InitAll so the look follows the new balance.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopBuyKnife : MonoBehaviour
{
	public int price = 100;
	public int pricePremium;
	public string tovarName = "knife";
	public Sprite buttonDisable;
	public Sprite buttonGray;
	/// <summary>
	/// Captured in Awake, before any InitAll swaps the sprite, so the normal look can be restored.
	/// </summary>
	Sprite buttonNormal;

	void Awake()
	{
		buttonNormal = GetComponent<Image>().sprite;
	}

	// Use this for initialization
	void OnEnable()
	{
		// Paired with RemoveListener in OnDisable, so repeated enable cycles never stack duplicate
		// handlers.
		GetComponent<Button>().onClick.AddListener(Click);

		InitAll();
	}

	void OnDisable()
	{
		GetComponent<Button>().onClick.RemoveListener(Click);
	}

	void InitAll()
	{
		// Starts from the normal look, so an item that has become affordable, or can be bought again, shows it.
		GetComponent<Image>().sprite = buttonNormal;
		GetComponent<Button>().enabled = true;
		// Gray only changes the look; the button stays enabled, and Click checks Money itself.
		if (price > CharParameters.inst.Money)
		{
			GetComponent<Image>().sprite = buttonGray;
			
		}

		if (tovarName == "knife" && CharParameters.inst.InventarKnife == 1)
		{
			GetComponent<Image>().sprite = buttonDisable;
			GetComponent<Button>().enabled = false;
		}

		if (tovarName == "gun" && CharParameters.inst.InventarDEgal == 1)
		{
			GetComponent<Image>().sprite = buttonDisable;
			GetComponent<Button>().enabled = false;
		}

		if (tovarName == "shotgun" && CharParameters.inst.InventarShotgun == 1)
		{
			GetComponent<Image>().sprite = buttonDisable;
			GetComponent<Button>().enabled = false;
		}

		if (tovarName == "ak47" && CharParameters.inst.InventarAk47 == 1)
		{
			GetComponent<Image>().sprite = buttonDisable;
			GetComponent<Button>().enabled = false;
		}

		if (tovarName == "rpg" && CharParameters.inst.InventarRPG == 1)
		{
			GetComponent<Image>().sprite = buttonDisable;
			GetComponent<Button>().enabled = false;
		}

		// Armor counts as full at 100, the value a purchase sets.
		if (tovarName == "ammo_armor" && CharParameters.inst.InventarArmor >= 100)
		{
			GetComponent<Image>().sprite = buttonDisable;
			GetComponent<Button>().enabled = false;
		}
	}

	void Click()
	{
		// These are separate if statements, not else-if. Since tovarName equals at most one key,
		// at most one branch runs per click, and an unknown key does nothing.
		if (tovarName == "knife" && CharParameters.inst.Money >= price && CharParameters.inst.InventarKnife == 0)
		{
			CharParameters.inst.Money -= price;
			CharParameters.inst.InventarKnife = 1;
			GetComponent<Image>().sprite = buttonDisable;
			GetComponent<Button>().enabled = false;
		}

		if (tovarName == "gun" && CharParameters.inst.Money >= price && CharParameters.inst.InventarDEgal == 0)
		{
			CharParameters.inst.Money -= price;
			CharParameters.inst.InventarDEgal = 1;
			GetComponent<Image>().sprite = buttonDisable;
			GetComponent<Button>().enabled = false;
		}

		if (tovarName == "shotgun" && CharParameters.inst.Money >= price && CharParameters.inst.InventarShotgun == 0)
		{
			CharParameters.inst.Money -= price;
			CharParameters.inst.InventarShotgun = 1;
			GetComponent<Image>().sprite = buttonDisable;
			GetComponent<Button>().enabled = false;
		}

		if (tovarName == "ak47" && CharParameters.inst.Money >= price && CharParameters.inst.InventarAk47 == 0)
		{
			CharParameters.inst.Money -= price;
			CharParameters.inst.InventarAk47 = 1;
			GetComponent<Image>().sprite = buttonDisable;
			GetComponent<Button>().enabled = false;
		}

		if (tovarName == "rpg" && CharParameters.inst.Money >= price && CharParameters.inst.InventarRPG == 0)
		{
			CharParameters.inst.Money -= price;
			CharParameters.inst.InventarRPG = 1;
			GetComponent<Image>().sprite = buttonDisable;
			GetComponent<Button>().enabled = false;
		}

		if (tovarName == "ammo_armor" && CharParameters.inst.Money >= price && CharParameters.inst.InventarArmor < 100)
		{
			CharParameters.inst.Money -= price;
			// Armor is set to 100 rather than raised, so any remaining armor is replaced at full
			// price.
			CharParameters.inst.InventarArmor = 100;
			GetComponent<Image>().sprite = buttonDisable;
			GetComponent<Button>().enabled = false;
		}

		if (tovarName == "ammo_gun_10" && CharParameters.inst.Money >= price)
		{
			CharParameters.inst.Money -= price;
			CharParameters.inst.InventarPatronsPistol += 10;
			// Rechecks affordability: with price 100 and Money 150, one purchase leaves 50 and the
			// button turns gray.
			InitAll();
		}

		if (tovarName == "ammo_shotgun_10" && CharParameters.inst.Money >= price)
		{
			CharParameters.inst.Money -= price;
			CharParameters.inst.InventarPatronsShotgun += 10;
			InitAll();
		}

		if (tovarName == "ammo_ak47_10" && CharParameters.inst.Money >= price)
		{
			CharParameters.inst.Money -= price;
			CharParameters.inst.InventarPatronsVintovka += 10;
			InitAll();
		}

		if (tovarName == "ammo_rpg_rocket" && CharParameters.inst.Money >= price)
		{
			CharParameters.inst.Money -= price;
			// Rockets are sold one at a time, unlike the packs of 10 rounds.
			CharParameters.inst.InventarPatronsRockets++;
			InitAll();
		}

		if (tovarName == "aid" && CharParameters.inst.Money >= price)
		{
			CharParameters.inst.Money -= price;
			CharParameters.inst.InventarAids++;
			InitAll();
		}

		if (tovarName == "energetic" && CharParameters.inst.Money >= price)
		{
			CharParameters.inst.Money -= price;
			CharParameters.inst.InventarEnergetics++;
			InitAll();
		}
	}
}
