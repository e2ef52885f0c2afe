/*
 * Each frame, writes one CharParameters inventory count into the Text on this object, chosen by
 * the type string set in the Inspector. A type that matches none of the listed keys leaves the
 * text as it was.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurKnifeCount : MonoBehaviour
{
	/// <summary>
	/// Selects which counter is shown. "gun" shows pistol rounds rather than whether the gun is
	/// owned, and "ammo_armor" shows the armor value.
	/// </summary>
	public string type = "knife";
	Text txt;

	void Update()
	{
		if (type == "knife")
		{
			GetComponent<Text>().text = "" + CharParameters.inst.InventarKnife;
		}
		else if (type == "gun")
		{
			GetComponent<Text>().text = "" + CharParameters.inst.InventarPatronsPistol;
		}
		else if (type == "shotgun")
		{
			GetComponent<Text>().text = "" + CharParameters.inst.InventarPatronsShotgun;
		}
		else if (type == "ak47")
		{
			GetComponent<Text>().text = "" + CharParameters.inst.InventarPatronsVintovka;
		}
		else if (type == "rpg")
		{
			GetComponent<Text>().text = "" + CharParameters.inst.InventarPatronsRockets;
		}
		else if (type == "ammo_armor")
		{
			GetComponent<Text>().text = "" + CharParameters.inst.InventarArmor;
		}
		else if (type == "aid")
		{
			GetComponent<Text>().text = "" + CharParameters.inst.InventarAids;
		}
		else if (type == "energetic")
		{
			GetComponent<Text>().text = "" + CharParameters.inst.InventarEnergetics;
		}
		else if (type == "grenades")
		{
			GetComponent<Text>().text = "" + CharParameters.inst.InventarGrenades;
		}
		else if (type == "molotov")
		{
			GetComponent<Text>().text = "" + CharParameters.inst.InventarMolotov;
		}
	}
}
