/*
 * Integer ids for icon kinds.
 */
using UnityEngine;

public class IconType
{
    public const int SELECT_HEXAGON = 0;
    public const int SHOT_TARGET = 1;
    public const int LEVEL_UP = 2;
    public const int RELOAD = 3;
}
