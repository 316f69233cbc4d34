/*
 * Integer building type ids and the footprint size in cells for each type.
 */
using UnityEngine;

public class BuildingsType
{
    public const int AMMUNITION = 0;
    public const int BANK_VARIANT = 1;
    public const int BANK_VARIANT_1 = 2;
    public const int CAMP = 3; 
    /// <summary>
    /// Types with no case, such as BANK_VARIANT_1 and CAMP, keep the 1 by 1 default. AMMUNITION
    /// gives (2, 3).
    /// </summary>
    public static Vector2 buildingSize(int type)
    {
        int sizeX = 1;
        int sizeY = 1;

        switch (type)
        {
            case AMMUNITION:
                sizeX = 2;
                sizeY = 3;
                break;
            case BANK_VARIANT:
                sizeX = 2;
                sizeY = 2;
                break;
        }

        return new Vector2(sizeX, sizeY);
    }
}
