/*
 * Stores one weapon's stats as a ScriptableObject asset created from the
 * "ScriptableObjects/Weapon" menu. Weapon reads Type, IsUsingAmmo and MaxAmmoInMagazine, and
 * WeaponTypeColors reads Type.
 */
using UnityEngine;

namespace GarlaNo
{
    [CreateAssetMenu(fileName = "Weapon", menuName = "ScriptableObjects/Weapon")]
    public class WeaponStats : ScriptableObject
    {
        /// <summary>
        /// Weapon spawns five bullets for Shotgun and one for any other type; WeaponTypeColors
        /// picks the background colour by this value.
        /// </summary>
        public WeaponType Type;
        
        public Sprite Image;
        public string WeaponNameKey = "Default name";
        public int Range = 1;
        public int Damage = 2;
        [Tooltip("In percent")] public float Accuracy = 50f;
        public float AccuracyLosePerTile = 5f;
        [Tooltip("In percent")] public float CriticalHitChance = 10f;
        public int AttackCost = 1;
        public int ReloadCost = 1;
        public int MaxAmmoInMagazine = 6;
        /// <summary>
        /// When false, Weapon.Attack reports the hit at once instead of spawning bullets.
        /// </summary>
        public bool IsUsingAmmo = true;

    }
}
