/*
 * Connects weapon switching and ammunition to the counts stored in CharParameters.inst and to the
 * weapon list in WeaponAsset.Instance. NextWeapon walks that list in order and skips entries that
 * Switcher reports as not owned. AddBullets raises a per-weapon ammo counter. TakeBullets reports
 * how many rounds can be supplied, and grants any request in full to objects carrying AIChar.
 */
using UnityEngine;

public class Inventory : MonoBehaviour
{
    public Inventory() { }

    public Weapon NextWeapon(Weapon.WeaponID currentWeaponID)
    {
        // The enum value plus one is used as a list index, wrapped by the list count: with seven
        // entries, molotov (6) gives index 0.
        Weapon.WeaponID nextID = WeaponAsset.Instance.weapons[(int)(currentWeaponID + 1) % WeaponAsset.Instance.weapons.Count].weaponID;

        if (Switcher(nextID))
            return WeaponAsset.Instance.GetWeapon(nextID);

        // Recursion stops at the first entry Switcher accepts; Switcher always accepts noWeapon.
        return NextWeapon(nextID);
    }

    // Use this for initialization

    void Start () {	
    }

    public void AddBullets(Weapon.WeaponID weaponID, int amount) {
        // IDs without a case here, noWeapon and knife, add nothing.
        switch (weaponID) {
            case Weapon.WeaponID.pistol:    CharParameters.inst.InventarPatronsPistol += amount;
                                            break;
            case Weapon.WeaponID.automatic: CharParameters.inst.InventarPatronsVintovka += amount;
                break;
            case Weapon.WeaponID.shotgun:   CharParameters.inst.InventarPatronsShotgun += amount;
                                            break;
            case Weapon.WeaponID.rocketgun: CharParameters.inst.InventarPatronsRockets += amount;
                                            break;
            case Weapon.WeaponID.molotov:   CharParameters.inst.InventarMolotov += amount;
                break;
        }
    }

    public int TakeBullets(Weapon.WeaponID weaponID, int amountNeeded)
    {
        // Only the amount available is returned, capped by stock; nothing is subtracted from
        // CharParameters. With 5 pistol rounds stored and 8 needed, the result is 5.
        if (GetComponent<AIChar> () == null) {
            switch (weaponID) {
                case Weapon.WeaponID.pistol:    return Mathf.Min(CharParameters.inst.InventarPatronsPistol, amountNeeded); 
                case Weapon.WeaponID.automatic: return Mathf.Min(CharParameters.inst.InventarPatronsVintovka, amountNeeded);
                case Weapon.WeaponID.shotgun:   return Mathf.Min(CharParameters.inst.InventarPatronsShotgun, amountNeeded);
                case Weapon.WeaponID.rocketgun: return Mathf.Min(CharParameters.inst.InventarPatronsRockets, amountNeeded);
                case Weapon.WeaponID.molotov:   return Mathf.Min(CharParameters.inst.InventarMolotov, amountNeeded);
            }
        }

        // Reached for AIChar objects and for IDs without a case, which get the full request.
        return amountNeeded;
    }

    public Weapon GiveWeapon(Weapon.WeaponID weaponID)
    {
        return WeaponAsset.Instance.GetWeapon(weaponID);
    }

    /// <summary>
    /// A weapon counts as owned when its flag equals 1; molotovs count as owned while any remain.
    /// </summary>
    private bool Switcher(Weapon.WeaponID weaponID)
    {
        switch (weaponID)
        {
            case Weapon.WeaponID.noWeapon: return true;
            case Weapon.WeaponID.knife: return CharParameters.inst.InventarKnife == 1;
            case Weapon.WeaponID.pistol: return CharParameters.inst.InventarDEgal == 1;
            case Weapon.WeaponID.automatic: return CharParameters.inst.InventarAk47 == 1;
            case Weapon.WeaponID.shotgun: return CharParameters.inst.InventarShotgun == 1;
            case Weapon.WeaponID.rocketgun: return CharParameters.inst.InventarRPG == 1;
            case Weapon.WeaponID.molotov: return CharParameters.inst.InventarMolotov > 0;
            default: return false;
        }

    }
}
