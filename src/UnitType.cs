/*
 * Integer codes for unit kinds: player types 0–5, zombies 10–13 and animals 20–21. CowboyUnitView
 * compares a hero's type with RANGER to shrink its zombie detection radius.
 */
using UnityEngine;

public class UnitType
{
    public const int GUNSLINGER = 0;
    public const int COURTESAN = 1;
    public const int DOCTOR = 2;
    public const int GOON = 3;
    public const int SNIPER = 4;
    public const int RANGER = 5;
    public const int ZOMBIE_TYPE_1 = 10;
    public const int ZOMBIE_TYPE_2 = 11;
    public const int ZOMBIE_TYPE_3 = 12;
    public const int TUTORIAL_ZOMBIE = 13;
    public const int ANIMAL = 20;
    public const int HORSE = 21;
}
