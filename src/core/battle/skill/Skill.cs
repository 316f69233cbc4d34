/*
 * A battle perk for a unit's usable skill. execute forwards the use to the replication box when
 * one is set. For a locally owned unit with an animation delay, it also starts a tick count and
 * takes the unit out of control. tick counts up and frees the unit through unbusy once the delay
 * is reached. The skill's attributes also pass through the owner's perk manager. Setting info
 * reads the delay and reloadability, and setting type reads auto-casting when info is present.
 */
using com.quarevex;
using core.battle.perk;
using core.battle.unit;
using core.common.perk;
using core.rpg.attribute;
using core.rpg.attribute.info;

namespace core.battle.skill
{
    public class Skill : BattlePerk
    {
        protected int _requiredLevel;
        protected int _autoCasting = -1;

        protected VGVector<Perk> _requirements;

        protected bool _reloadable;

        protected int _animationDelay;

        public int lastFireRate;

        IReplicationBlackBox _replicationBlackBox;

        public bool isPrimary;

        /// <summary>
        /// A negative _currentTick means no delayed use is running. With a delay of 3, the third
        /// tick after execute calls unbusy. Later ticks keep counting but never match again.
        /// </summary>
        public override void tick()
        {
            if (_currentTick >= 0)
            {
                _currentTick++;
                if (_currentTick == _animationDelay)
                {
                    ownerBattleUnit.unbusy();
                }
            }
        }

        public override bool isConditionDone()
        {
            return base.isConditionDone();
        }

        protected override void applyEffect(Perk perk)
        {

            perk.ownerObjectInSpace = ownerBattleUnit;
            base.applyEffect(perk);
        }

        protected override double externalModification(int attribute, double value)
        {
            value = base.externalModification(attribute, value);
            // The owner's perks get the last say on this skill's attributes. With no owner, only
            // the base modification applies.
            if (ownerUnit != null)
                value = ownerUnit.perkManager.processObject(this, attribute, value);
            return value;
        }

        public override void execute()
        {
            if (_replicationBlackBox != null)
                _replicationBlackBox.useSkill(ownerBattleUnit, this);
            if (_animationDelay > 0)
            {
                if (ownerBattleUnit.isOwnedByLocalPlayer)
                {
                    initDelayedExecute();
                }
                
            }
        }

        private void initDelayedExecute()
        {
            _currentTick = 0;
            ownerBattleUnit.isUnderControl = false;
        }

        public override bool levelUp()
        {
            // The level-up is replicated only when the level actually rose.
            bool levelUp = base.levelUp();
            if (levelUp) 
                if (_replicationBlackBox != null)
                    _replicationBlackBox.upgradeSkill(ownerBattleUnit, this);
            
            return levelUp;
        }

        public override int type
        {
            set
            {
                base.type = value;
                if (_info != null)
                {
                    
                    _autoCasting = _info.attributes.getInt(RPGAttribute.AUTO_CASTING);
                }
            }
        }

        public override InfoWithAttributes info
        {
            set
            {
                base.info = value;
                // These are read whenever info is set. A RELOADING_TIME value of -1 marks the skill as
                // not reloadable.
                _animationDelay = getAttributeInt(RPGAttribute.ANIMATION_DELAY);
                _reloadable = getAttributeInt(RPGAttribute.RELOADING_TIME) != -1;
            }
        }
    }

}
