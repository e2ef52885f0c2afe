/*
 * Lazy singleton holding the weapon list. On first use, Instance loads the asset named WeaponAsset
 * from a Resources folder, or creates an empty one if none is found. GetWeapon returns the first
 * entry with the given ID, or null when none matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponAsset : ScriptableObject
{
    #region Properties

    public List<Weapon> weapons = new List<Weapon>();

    #endregion

    #region Singleton

    private const string WeaponAssetPath = "Resources";
    private const string WeaponAssetName = "WeaponAsset";
    private const string WeaponAssetExtension = ".asset";

    private static WeaponAsset instance;

    public static WeaponAsset Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load<WeaponAsset>(WeaponAssetName);

                if (instance == null)
                {
                    instance = CreateInstance<WeaponAsset>();
                }
            }

            return instance;
        }
    }

    #endregion

    public Weapon GetWeapon(Weapon.WeaponID weaponID) {
        return weapons.Find(x => x.weaponID == weaponID);
    }
}
