using System.Linq;

public static class AchievementsManager
{
    /// <summary>
    /// The experience needed for each level 0..98: 100 for level 1, 300 for level 2, 600 for level 3.
    /// </summary>
    public static readonly int[] PlayerLevels = Enumerable.Range(0, 99).Select(level => 50 * level * (level + 1)).ToArray();

    public static int CurrentLvl
    {
        get { return CharParameters.inst.Level; }
    }

    public static void AddGold(int gold)
    {
        CharParameters.inst.Money += gold;
    }

    public static void AddXP(int xp)
    {
        CharParameters.inst.AddExp(xp);
    }
}
