/*
 * Carries one hit from GazDamageMechanics to DealDamageEffect. Armor lowers Value in place, and
 * the effect truncates it to int.
 */
using com.galmetia.geometry;
using com.quarevex;
using core.battle.skill;
using core.common.perk;
using UnityEngine;

namespace core.battle.unit
{
    public class Damage : VGObject
    {
        public double Value;
        public int StunTime;
        public Point3d Point;
        public bool Critical;
        public BattleUnit Damager;
        public Perk Perk;
    }
}
