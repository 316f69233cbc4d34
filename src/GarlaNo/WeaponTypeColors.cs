/*
 * Maps a weapon's type to a background colour set in the inspector. GetWeaponBackgroundColor
 * switches on WeaponStats.Type; a type with no case returns black.
 */
using UnityEngine;

namespace GarlaNo
{
    public class WeaponTypeColors : MonoBehaviour
    {
        public Color Bite;
        public Color Melee;
        public Color OneHand;
        public Color Rifle;
        public Color Shotgun;
        public Color Stab;
        public Color Throw;

        public Color GetWeaponBackgroundColor (WeaponStats weapon)
        {
            switch (weapon.Type)
            {
                case WeaponType.Bite: return Bite;
                case WeaponType.Melee: return Melee;
                case WeaponType.OneHand: return OneHand;
                case WeaponType.Rifle: return Rifle;
                case WeaponType.Shotgun: return Shotgun;
                case WeaponType.Stab: return Stab;
                // WeaponType.Throwable maps to the field named Throw.
                case WeaponType.Throwable: return Throw;
            }

            // Reached only by a type with no case above.
            return Color.black;
        }
    }
}
