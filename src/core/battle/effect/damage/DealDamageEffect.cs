/*
 * Hits the target once. A dead target ends the perk. Otherwise the shared damage mechanics returns
 * an AttackResult through the target's tryDealDamage, and the effect either applies the Damage to
 * HP and stun or reports the failure. With no looper the hit happens as soon as the perk starts. A
 * kill sends UNIT_KILLED to the damager, dispatches the target's death and fires KILL on this
 * perk.
 */
using core.battle.perk;
using core.battle.unit;
using core.rpg.unit;
using core.rpg.attribute;
using core.common.perk.executable;
using UnityEngine;

namespace core.battle.effect.damage
{
    public class DealDamageEffect : BattlePerk
    {
        public override void onStart()
        {
            base.onStart();
            if (looper == null)
            {
                execute();
            }
        }

        public override void execute()
        {
            if (targetBattleUnit != null)
            {
                // A dead target finishes the perk before base.execute runs, so nothing is rolled
                // for it.
                if (_targetBattleUnit.dead)
                {
                    finishExecution();
                    return;
                }
            }

            base.execute();
            if (targetBattleUnit == null)
            {
                return;
            }
            
            AttackResult attackResult = targetBattleUnit.tryDealDamage(this);
            if (attackResult.damageDealt != null)
            {
                
                if (dealDamage(targetBattleUnit, attackResult.damageDealt))
                {
                    dispatchTrigger(TriggerType.KILL);
                }
            }
            else
            {
                // MISS and BLOCK notify a unit. Any other status, EVASION included, is only
                // logged.
                proccessFailStatus(attackResult.status, targetBattleUnit);
            }
        }

        private void proccessFailStatus(int status, Unit targetUnit)
        {
            switch (status)
            {
                case AttackResult.MISS:
                    ownerBattleUnit.onMissedHit();
                    break;

                case AttackResult.BLOCK:
                    targetBattleUnit.onAbsorbedHit();
                    break;
                
                case AttackResult.ALREADY_DEAD:
                    break;
                default:
                    Debug.Log("Unhandled attack result" + status);
                    break;
            }
        }

        /// <summary>
        /// Returns true only on a kill. Value is truncated to int, so 10.9 against 10 HP kills and
        /// 4.6 against 10 HP leaves 6. A kill sets HP to 0 and returns before any stun is applied.
        /// </summary>
        private bool dealDamage(BattleUnit target, Damage damage)
        {  
            target.trigger(TriggerType.GOT_HIT, target);
            damage.Damager.trigger(TriggerType.HIT, target);
            int damageValue = (int) damage.Value;
            if (target.getAttributeInt(RPGAttribute.CURRENT_HP) <= damageValue)
            {
                target.setAttributeInt(RPGAttribute.CURRENT_HP, 0);
                target.dispatchHpChanged();
                if(damage.Damager != null)
                    damage.Damager.dispatchEvent(new UnitEvent(UnitEvent.UNIT_KILLED));
                
                target.dispatchDead();
                return true;
            }
            else if (damageValue != 0)
            {
                target.modifyAttributeInt(RPGAttribute.CURRENT_HP, -damageValue);
                target.dispatchHpChanged();
                target.dispatchEvent(new UnitEvent(UnitEvent.UNIT_GOT_DAMAGE));
            }
            // A BattleUnit keeps the larger of its current stun and the new one, so stuns do not
            // add up.
            if (damage.StunTime != 0)
            {
                target.modifyAttributeInt(RPGAttribute.STUN_TIME, damage.StunTime);
            }

            return false;
        }
    }
}
