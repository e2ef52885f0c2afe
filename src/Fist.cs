/*
 * A melee weapon whose attack overrides all do nothing: no hit, no stamina use, no shooting loop.
 */
using System.Collections;
using UnityEngine;

public class Fist : MeeleeWeapon
{
    public override void SingleAttack(float strength)
    {
    }

    public override void StartAttack(float strength)
    {
    }

    public override void StopAttack()
    {
    }

    public override IEnumerator Shooting(float strength)
    {
        yield break;
    }
}
