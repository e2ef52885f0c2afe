/*
 * A throwing weapon that uses ThrowingWeapon's behavior unchanged.
 */
using UnityEngine;

public class MolotovCocktail : ThrowingWeapon
{

}
