/*
 * Resolves one attack by a perk on a BattleUnit in this order: dead check, hit roll, evasion roll,
 * damage with a possible critical, then armor. Each roll draws perk.random(), so the order of the
 * checks fixes which draw each one uses. Damage starts from the owner's and the perk's DAMAGE and
 * adds a melee power bonus, and physical perks then lose armor from it in place. Hit chance comes
 * from the attacker's accuracy and dexterity, the weapon's spread and the grid distance between
 * the two heroes.
 */
using System;
using com.quarevex;
using core.battle.unit;
using core.common.perk;
using core.rpg.unit;
using core.rpg.attribute;
using UnityEngine;

namespace core.battle.mechanics
{
    public class GazDamageMechanics : DamageMechanics
    {
        /// <summary>
        /// Only DAMAGE_DEALT comes with damageDealt set.
        /// </summary>
        public override AttackResult tryDealDamage(BattleUnit targetUnit, Perk perk)
        {
            AttackResult attackResult = new AttackResult();

            if (targetUnit.dead)
            {
                attackResult.status = AttackResult.ALREADY_DEAD;
                return attackResult;
            }

            if (isMiss(perk, targetUnit))
            {
                attackResult.status = AttackResult.MISS;
                return attackResult;
            }

            if (isEvaded(targetUnit, perk))
            {
                attackResult.status = AttackResult.EVASION;
                return attackResult;
            }

            Damage damage = getDamage(perk, targetUnit);
            // Changes damage.Value in place, so the caller gets the value after armor.
            dealDamage(targetUnit, damage);
            attackResult.damageDealt = damage;
            attackResult.status = AttackResult.DAMAGE_DEALT;

            return attackResult;
        }

        public Damage getDamage(Perk perk, Unit targetUnit)
        {
            Unit ownerUnit = perk.ownerUnit;

            if (!(ownerUnit is BattleUnit))
            {
                Debug.Log("Non battle unit can't deal damage");
                return null;
            }

            BattleUnit unit = (BattleUnit) ownerUnit;

            double minimumDamage = unit.getModifiedAttribute(RPGAttribute.DAMAGE);

            double perkMinDamage = perk.getModifiedAttribute(RPGAttribute.DAMAGE);
            // A DAMAGE of -1 means unset. The unit's -1 becomes 0 and the perk's -1 is
            // skipped, so unit -1 with perk 4 gives 4.
            if (minimumDamage == -1)
            {
                minimumDamage = 0;
            }

            if (perkMinDamage != -1)
            {
                minimumDamage += perkMinDamage;
            }

            // The owner's currentWeapon must be a non-null GazAttackSkill, or this cast or the
            // next line throws.
            GazAttackSkill skill = (GazAttackSkill) unit.currentWeapon;
            if (skill.weaponClass == WeaponClass.HANDS ||
                skill.weaponClass == WeaponClass.MELEE)
            {
                // POWER 10 adds Math.Round(7/3) = 2, and POWER 3 or less adds 0. Math.Round rounds
                // halves to even, so a quotient of 2.5 adds 2.
                minimumDamage += Math.Round(Math.Max(0, unit.getModifiedAttribute(RPGAttribute.POWER) - 3) / 3);
            }
            
            
            bool isCritical = false;
            double critChance = 0;
            
            if (skill.Weapon != null)
            {
                // Weapon 5 and unit 10 give 5 + 1 + 10*0.4 = 10, which is compared as a percent
                // with perk.random()*100. With no Weapon the chance stays 0.
                critChance = skill.Weapon.getModifiedAttribute(RPGAttribute.CRITICAL_HIT_CHANCE)
                             + (1 + unit.getModifiedAttribute(RPGAttribute.CRITICAL_HIT_CHANCE)*0.4f);
            }
            
            if (perk.random()*100 < critChance)
            {
                isCritical = true;
                // This is applied before armor, so 6 becomes 9.
                minimumDamage = minimumDamage*1.5;
                }

            return new Damage
            {
                Damager = unit,
                StunTime = 0,
                Value = minimumDamage,
                Point = null,
                Critical = isCritical,
                Perk = perk
            };
        }

        private void dealDamage(BattleUnit targetUnit, Damage damage)
        {
            // ARMOR 5 with penetration 2 absorbs 3, so 9 becomes 6 and 2 becomes 1. Penetration
            // above armor absorbs nothing. Non-physical damage is left as it is, even at 0.
            if (damage.Perk.hasTag(PerkTag.PHYSICAL))
            {
                int absorption = (int) targetUnit.getModifiedAttribute(RPGAttribute.ARMOR);
                int armorPenetration = (int) damage.Perk.getModifiedAttribute(RPGAttribute.ARMOR_PENETRATION);
                int damageAbsorbed = VGMath.maxAB(absorption - armorPenetration, 0);
                damage.Value = VGMath.maxAB(1, damage.Value - damageAbsorbed);

            }
        }

        public double calcChanceToHit(Hero hero, BattleUnit targetUnit)
        {
            // The target must be a Hero for this cast.
            Hero targetHero = (Hero)targetUnit;
            GazAttackSkill skill = (GazAttackSkill) hero.currentWeapon;
            double shotAccuracy = 1;
            // Unarmed and melee use doubled OFFHAND_ACCURACY.
            if (skill.weaponClass == WeaponClass.HANDS || skill.weaponClass == WeaponClass.MELEE)
            {
                shotAccuracy = hero.getModifiedAttribute(RPGAttribute.OFFHAND_ACCURACY)*2;
            }
            else if (skill.weaponClass == WeaponClass.PLASMAGUN)
            {
                shotAccuracy = hero.getModifiedAttribute(RPGAttribute.OFFHAND_ACCURACY);
            }
            else if (skill.weaponClass == WeaponClass.FLAMETHROWER)
            {
                shotAccuracy = hero.getModifiedAttribute(RPGAttribute.ARTILLERY_FIRING_ACCURACY);
            }
            else
            {
                shotAccuracy = hero.getModifiedAttribute(RPGAttribute.ACCURACY);
            }

            
            // Positions map to 5-unit fields and are truncated, and the straight-line field
            // distance is truncated too, so fields (0,0) and (4,2) are 4 apart.
            Vector2Int heroLocation = new Vector2Int((int)(hero.x / 5), (int)(hero.z / 5));
            Vector2Int targetLocation = new Vector2Int((int)(targetHero.x / 5), (int)(targetHero.z / 5));
            
            int fieldsDistance = (int) Vector2Int.Distance(heroLocation, targetLocation);
            // Unarmed (no weapon) has range 0 and spread 100, so only the hero's accuracy counts.
            int weaponRange = skill.Weapon != null ? (int) skill.Weapon.getModifiedAttribute(RPGAttribute.RANGE) : 0;
            
            int bonusDistance = Math.Max(0, fieldsDistance - weaponRange);

            double spread = skill.Weapon != null ? skill.Weapon.getModifiedAttribute(RPGAttribute.SPREAD) : 100;

            // With shotAccuracy 40, dexterity 6 and spread 50: 20 + (20 + 30) * 50 / 100 = 45. At
            // 7 fields with range 5, subtract 2*4 and 7*2 for 23. Capped at 95, with no lower bound.
            double chanceToHit = (20 + (((shotAccuracy/2) + hero.getModifiedAttribute(RPGAttribute.DEXTERITY)*5))*spread/100) - bonusDistance*4 -
                         fieldsDistance*2;
            
            return Math.Min(95, chanceToHit);
        }

        /// <summary>
        /// A chance of exactly -1 counts as a sure hit. Otherwise a roll above the chance misses,
        /// so at 95 only rolls above 95 miss.
        /// </summary>
        bool isMiss(Perk perk, BattleUnit targetUnit)
        {
            Hero unit = (Hero) perk.ownerUnit;
            double chance = calcChanceToHit(unit, targetUnit);
            if (chance == -1)
            {
                return false;
            }
            
            return perk.random()*100 > chance;
        }

        bool isEvaded(BattleUnit targetUnit, Perk perk)
        {
            // An EVASION_CHANCE of 15 evades when perk.random()*100 is below 15.
            double evasion = targetUnit.getModifiedAttribute(RPGAttribute.EVASION_CHANCE);
            
            return perk.random()*100 < evasion;
        }
    }
}
