/*
 * Builds random localization keys for unit names and nicknames by appending a number to a fixed
 * prefix, drawing each number from UnityEngine.Random's shared generator.
 */
using UnityEngine;

/// <summary>
/// Random names and nicknames for the units, as localization keys.
/// </summary>
public static class CharacterNames
{
    /// <summary>
    /// Pool sizes: each key's number runs from 1 up to and including its count.
    /// </summary>
    private const int FemaleNames = 6;
    private const int MaleNames = 6;
    private const int FemaleNicknames = 4;
    private const int MaleNicknames = 4;
    private const int ZombieNicknames = 4;

    public static string GetRandomFemaleNameKey()
    {
        // Random.Range with ints excludes its upper bound, so adding 1 gives 1 to 6 here, e.g.
        // "Name_Female_6" but never "Name_Female_0".
        return "Name_Female_" + Random.Range(1, FemaleNames + 1);
    }

    public static string GetRandomMaleNameKey()
    {
        return "Name_Male_" + Random.Range(1, MaleNames + 1);
    }

    public static string GetRandomFemaleNicknameKey()
    {
        return "Nickname_Female_" + Random.Range(1, FemaleNicknames + 1);
    }

    public static string GetRandomMaleNicknameKey()
    {
        return "Nickname_Male_" + Random.Range(1, MaleNicknames + 1);
    }

    public static string GetRandomZombieNicknameKey()
    {
        return "Nickname_Zombie_" + Random.Range(1, ZombieNicknames + 1);
    }
}
