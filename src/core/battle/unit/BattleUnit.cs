/*
 * A unit in battle that keeps current HP, stamina and satiety in its own fields instead of the
 * base attribute store, counts down stun each tick and passes attacks to the shared
 * DamageMechanics. When a replication box is set, death, HP changes and level-ups go through it,
 * and death and HP changes then skip the base dispatch. Death is judged only from the HP field,
 * and any value of 0 or below is dead.
 */
using com.galmetia.clip;
using UnityEngine;
using com.galmetia.geometry;
using com.quarevex.util;
using core.battle.skill;
using com.quarevex;
using core.common.perk.management;
using core.rpg.unit;
using core.rpg.attribute;
using core.battle.mechanics;
using core.rpg.team;

namespace core.battle.unit
{
    public class BattleUnit : RPGUnit
    {
        int _uId = -1;
        protected IReplicationBlackBox _replicationBlackBox;
        protected ShootingSkill _currentWeapon;
        protected Skill _currentSkill;
        protected bool _isUnderControl;
        protected bool _isOwnedByLocalPlayer;
        protected PerkManager _buffManager;

        int _currentHp;

        protected int _stunTicksLeft;
        protected int _currentStamina;
        protected int _currentSatiety;

        public override void uninit()
        {
            base.uninit();
            _currentSkill = null;
        }

        /// <summary>
        /// Dead units stop counting down stun and stop ticking their perk manager, but base.tick
        /// still runs for them.
        /// </summary>
        public override void tick()
        {
            base.tick();
            if (dead)
            {
                return;
            }

            if (_stunTicksLeft > 0)
            {
                _stunTicksLeft--;
            }

            _perkManager.tick();
        }


        /// <summary>
        /// DamageMechanics.instance must be assigned before the first attack, and every unit shares
        /// it.
        /// </summary>
        public AttackResult tryDealDamage(core.common.perk.Perk perk)
        {
            return DamageMechanics.instance.tryDealDamage(this, perk);
        }

        /// <summary>
        /// Clamps at MAX_HP, so 7 HP with max 10 healed by 5 gives 10. At exactly max it returns
        /// without dispatching. HP above max is brought down to max.
        /// </summary>
        public void heal(int hpToHeal)
        {
            int maxHp = (int)getModifiedAttribute(RPGAttribute.MAX_HP);
            if (_currentHp == maxHp)
            {
                return;
            }

            int hpAfterHeal = hpToHeal + _currentHp;
            
            if (hpAfterHeal > maxHp)
            {
                _currentHp = maxHp;
            }
            else
            {
                _currentHp = hpAfterHeal;
            }
            
            dispatchHpChanged();
            
        }

        public void fullHeal()
        {
            // Passing the HP missing to max as the amount always reaches the cap, because heal
            // clamps.
            int maxHp = (int)getModifiedAttribute(RPGAttribute.MAX_HP);
            heal(maxHp - _currentHp);
        }

        public override bool inSight(ObjectInSpace target)
        {
            if (!base.inSight(target))
            {
                return false;
            }

            
            // isInAltitude accepts every target, so the result matches base.inSight.
            return isInAltitude(target);
        }

        protected bool isInAltitude(ObjectInSpace target)
        {
            return true;
        }

        /// <summary>
        /// Skill.tick calls this when the animation delay ends, and it clears the skill the unit is
        /// busy with.
        /// </summary>
        public void unbusy()
        {
            _currentSkill = null;
        }

        public override int getAttributeInt(int attribute)
        {
            switch (attribute)
            {
                case RPGAttribute.CURRENT_HP:
                    return _currentHp;
                case RPGAttribute.CURRENT_STAMINA:
                    return _currentStamina;
                case RPGAttribute.CURRENT_SATIETY:
                    return _currentSatiety;
            }

            return base.getAttributeInt(attribute);
        }

        /// <summary>
        /// The three current values are stored in their fields and are also passed to base, which
        /// receives every attribute.
        /// </summary>
        public override void setAttributeInt(int attribute, int value)
        {
            switch (attribute)
            {
                case RPGAttribute.CURRENT_HP:
                    _currentHp = value;
                    break;
                case RPGAttribute.CURRENT_STAMINA:
                    _currentStamina = value;
                    break;
                case RPGAttribute.CURRENT_SATIETY:
                    _currentSatiety = value;
                    break;
            }

            base.setAttributeInt(attribute, value);
        }

        /// <summary>
        /// For the three current values only the field changes and base is not called. Nothing
        /// clamps here, so HP can go below 0 or above max.
        /// </summary>
        public override int modifyAttributeInt(int attribute, int increment)
        {
            switch (attribute)
            {
                case RPGAttribute.CURRENT_HP:
                    _currentHp += increment;
                    return _currentHp;
                case RPGAttribute.CURRENT_STAMINA:
                    _currentStamina += increment;
                    return _currentStamina;
                case RPGAttribute.CURRENT_SATIETY:
                    _currentSatiety += increment;
                    return _currentSatiety;
                // 5 ticks left plus a stun of 3 stays 5, and a stun of 8 raises it to 8. The
                // returned value is the ticks left.
                case RPGAttribute.STUN_TIME:
                    if (_stunTicksLeft < increment)
                        _stunTicksLeft = increment;
                    return _stunTicksLeft;
            }

            return base.modifyAttributeInt(attribute, increment);
        }

        public virtual void onMissedHit()
        {
        }

        public void onAbsorbedHit()
        {
        }

        public override void dispatchDead()
        {
            if (_replicationBlackBox != null)
            {
                _replicationBlackBox.dispatchDead(this);
                return;
            }
            base.dispatchDead();
        }

        public override void dispatchHpChanged()
        {
            if (_replicationBlackBox != null)
            {
                _replicationBlackBox.dispatchHpChanged(this);
                return;
            }
            
            base.dispatchHpChanged();
        }

        /// <summary>
        /// After a level-up the unit is fully healed. That dispatches an HP change unless HP
        /// already equals the new MAX_HP.
        /// </summary>
        public override void onLevelUp(int levelsGot)
        {
            base.onLevelUp(levelsGot);
            if (_replicationBlackBox != null)
                _replicationBlackBox.onLevelUp(this);
            
            fullHeal();
        }

        public string toString()
        {
            return StringUtil.intToString(_uId);
        }

        public IReplicationBlackBox replicationBlackBox
        {
            set { _replicationBlackBox = value; }
        }

        public int uId
        {
            get { return _uId; }
            set { _uId = value; }
        }

        public PerkManager buffManager
        {
            get
            {
                return _buffManager;
            }
        }

        /// <summary>
        /// Compares against the modified MAX_HP, so raising max HP makes a full unit wounded.
        /// </summary>
        public override bool wounded
        {
            get
            {
                return _currentHp < getModifiedAttribute(RPGAttribute.MAX_HP);
            }
        }

        public override bool dead
        {
            get
            {
                return _currentHp <= 0;
            }
        }

        /// <summary>
        /// GazDamageMechanics casts this to GazAttackSkill when the unit attacks, so with that
        /// mechanics it must hold one.
        /// </summary>
        public ShootingSkill currentWeapon
        {
            get
            {
                return _currentWeapon;
            }
            set
            {
                _currentWeapon = value;
            }
        }

        public override int type
        {
            set
            {
                base.type = value;
                // Current HP is reset to the type's CURRENT_HP value. It is read from base because
                // getAttributeInt here would return the field.
                _currentHp = base.getAttributeInt(RPGAttribute.CURRENT_HP);
            }
        }

        public Skill currentSkill
        {
            get
            {
                return _currentSkill;
            }
            set
            {
                _currentSkill = value;
            }
        }

        /// <summary>
        /// Skill sets this to false when a delayed skill use starts.
        /// </summary>
        public bool isUnderControl
        {
            get
            {
                return _isUnderControl;
            }
            set
            {
                _isUnderControl = value;
            }
        }

        public bool isOwnedByLocalPlayer
        {
            get
            {
                return _isOwnedByLocalPlayer;
            }
            set
            {
                _isOwnedByLocalPlayer = value;
            }
        }
    }
}
