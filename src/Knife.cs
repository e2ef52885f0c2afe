/*
 * A melee weapon that uses MeeleeWeapon's raycast attack unchanged.
 */
using UnityEngine;

public class Knife : MeeleeWeapon {

}
