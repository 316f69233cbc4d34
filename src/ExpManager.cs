using System.Collections.Generic;

/// <summary>
/// Experience: level L starts at 100 * L * (L - 1) / 2 XP, so each level needs 100 XP more than the
/// one before. A hero who levels up gets the level-up dialog.
/// </summary>
public static class ExpManager
{
    private const int XP_STEP = 100;
    public const int SKILL_POINTS_PER_LEVEL = 5;

    /// <summary>
    /// Gives the XP to every living squad member below maxLevel.
    /// </summary>
    public static void addExpLimitedByLevelToSquad(List<UnitView> squad, int exp, int maxLevel)
    {
        foreach (UnitView unitView in squad)
        {
            Hero hero = unitView.Hero;
            if (hero.dead || hero.level >= maxLevel)
            {
                continue;
            }
            int level = hero.level;
            hero.addExp(exp);
            if (hero.level > level)
            {
                WorldNavigator.instance.DialogsNavigator.showLevelUpDialog(hero);
            }
        }
    }

    public static int getCurrentLevelXp(int level)
    {
        return XP_STEP * level * (level - 1) / 2;
    }

    public static int getNextLevelXp(int level)
    {
        return getCurrentLevelXp(level + 1);
    }
}
