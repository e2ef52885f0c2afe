using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// The player's stats, stock and progress. Inventar weapons are 0/1 ownership flags, the rest counts.
/// </summary>
public class CharParameters : MonoBehaviour
{
    public static CharParameters inst;

    public CharLife clf;
    public ThirdPersonCharacter tpc;

    public int Money;

    public int InventarKnife;
    public int InventarDEgal;
    public int InventarAk47;
    public int InventarShotgun;
    public int InventarRPG;

    public int InventarPatronsPistol;
    public int InventarPatronsShotgun;
    public int InventarPatronsVintovka;
    public int InventarPatronsRockets;
    public int InventarArmor;
    public int InventarAids;
    public int InventarEnergetics;
    public int InventarGrenades;
    public int InventarMolotov;

    public int Expirence;
    public int ExpirencePoints;
    public int Level;

    // Lifes are Max_health × 100; the others scale speed, stamina and strength.
    public float Max_health = 1;
    public float Max_speed = 1;
    public float Max_stamina = 1;
    public float Max_strangth = 1;

    void Awake()
    {
        inst = this;
        clf = GetComponent<CharLife>();
        tpc = GetComponent<ThirdPersonCharacter>();
    }

    /// <summary>
    /// Each level threshold passed raises Level and gives one point to spend.
    /// </summary>
    public void AddExp(int exp)
    {
        Expirence += exp;
        while (Level + 1 < AchievementsManager.PlayerLevels.Length && Expirence >= AchievementsManager.PlayerLevels[Level + 1])
        {
            Level++;
            ExpirencePoints++;
        }
        if (ShowAddedExp.inst)
            ShowAddedExp.inst.ShowAddedExpText(exp);
    }

    // Sent by GameOverTrigger: the player drowns as at zero health.
    void OnEnterInWater()
    {
        clf.SetDamage(clf.lifes);
    }
}
