/*
 * A ranged weapon that uses RangedWeapon's hitscan shot unchanged.
 */
using UnityEngine;

public class Pistol : RangedWeapon
{
}
