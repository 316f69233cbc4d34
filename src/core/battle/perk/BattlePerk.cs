/*
 * Keeps the perk's owner and target also typed as BattleUnit, filled in by the ownerUnit and
 * targetUnit setters, and sets up duration and looper on each perk it applies.
 */
using core.battle.skill;
using core.battle.unit;
using core.common.perk;
using core.rpg.unit;

namespace core.battle.perk
{
    public class BattlePerk : Perk, ITargetBattleUnit
    {
        BattleUnit _ownerBattleUnit;
        protected BattleUnit _targetBattleUnit;

        /// <summary>
        /// Environment perks get a duration and a looper but skip the base effect.
        /// </summary>
        protected override void applyEffect(Perk perk)
        {
            perk.initDuration();
            perk.initLooper();
            if (!perk.isEnvironment)
                base.applyEffect(perk);
        }

        public override Unit ownerUnit
        {
            set
            {
                base.ownerUnit = value;
                if (value is BattleUnit)
                {
                    _ownerBattleUnit = (BattleUnit) value;
                }
            }
        }

        public BattleUnit targetBattleUnit
        {
            get
            {
                return _targetBattleUnit;
            }
        }

        /// <summary>
        /// A non-BattleUnit target clears the cached one to null, and DealDamageEffect's null
        /// checks rely on that. The owner setter keeps its old cached value instead.
        /// </summary>
        public override Unit targetUnit
        {
            set
            {
                base.targetUnit = value;
                if (value is BattleUnit)
                {
                    _targetBattleUnit = (BattleUnit) value;
                    return;
                }

                _targetBattleUnit = null;
            }
        }

        public BattleUnit ownerBattleUnit
        {
            get { return _ownerBattleUnit; }
        }
    }
}
