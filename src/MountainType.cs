/*
 * Integer ids for mountain and ground prop variants, numbered from 0 to 31 without gaps and
 * grouped by family name.
 */
using UnityEngine;

/// <summary>
/// Class specifying types of the mountains
/// </summary>
public static class MountainType {
    /// <summary>
    /// These are const values, so referencing code compiles them in; appending new ids at 32 keeps
    /// every existing value the same, while renumbering changes all of them.
    /// </summary>
    public const int BUTTE_01 = 0;
    public const int BUTTE_02 = 1;
    public const int BUTTE_03 = 2;
    public const int BUTTE_04 = 3;
    public const int BUTTE_BASE_01 = 4;
    public const int BUTTE_BASE_02 = 5;
    public const int BUTTE_BASE_03 = 6;
    public const int CLIFF_ARCH_01 = 7;
    public const int CLIFF_ARCH_02 = 8;
    public const int CLIFF_CAP_01 = 9;
    public const int CLIFF_CAP_02 = 10;
    public const int CLIFF_CURVE_01 = 11;
    public const int CLIFF_CURVE_02 = 12;
    public const int CLIFF_PILLAR_01 = 13;
    public const int CLIFF_PILLAR_02 = 14;
    public const int CLIFF_STRAIGHT_01 = 15;
    public const int CLIFF_STRAIGHT_02 = 16;
    /// <summary>
    /// Dust piles occupy 17 to 25.
    /// </summary>
    public const int DUSTPILE_LARGE_01 = 17;
    public const int DUSTPILE_LARGE_02 = 18;
    public const int DUSTPILE_LARGE_03 = 19;
    public const int DUSTPILE_LONG_01 = 20;
    public const int DUSTPILE_LONG_02 = 21;
    public const int DUSTPILE_SMALL_01 = 22;
    public const int DUSTPILE_SMALL_02 = 23;
    public const int DUSTPILE_SMALL_03 = 24;
    public const int DUSTPILE_SMALL_04 = 25;
    /// <summary>
    /// Sand ground variants finish the range at 26 to 31.
    /// </summary>
    public const int SAND_GROUND_01 = 26;
    public const int SAND_GROUND_02 = 27;
    public const int SAND_GROUND_03 = 28;
    public const int SAND_GROUND_04 = 29;
    public const int SAND_GROUND_05 = 30;
    public const int SAND_GROUND_06 = 31;
}
