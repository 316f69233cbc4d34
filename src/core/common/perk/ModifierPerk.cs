/*
 * Perk that transforms a value by a level-scaled additive increment, multiplier and percent bonus.
 * The scaled values are cached in the _modified fields and recomputed whenever the level changes
 * through levelUp, levelDown or the level setter, so process only applies them.
 */
using com.quarevex;

namespace core.common.perk
{
    public class ModifierPerk : Perk
    {
        protected int _attribute;
        protected double _multiplierAtLevelOne = 1.0;
        protected double _multiplierPerLevelIncrement = 1.0;
        protected double _incrementAtLevelOne;
        protected double _percentIncrementAtLevelOne;
        protected double _levelIncrement;
        protected double _levelPercentIncrement;
        protected double _modifiedIncrement;
        protected double _modifiedMultiplier = 1.0;
        protected double _modifiedPersentIncrement;

        /// <summary>
        /// Applies the increment, a clamp at 0, the multiplier, then the percent, in that order:
        /// value 10 with increment 5, multiplier 2 and percent 0.1 gives 15, 30, then 33. When the
        /// condition is not met the value passes through unchanged.
        /// </summary>
        public override double process(double value)
        {
            if (isConditionDone())
            {
                var newValue = value + _modifiedIncrement;
                value = newValue < 0 ? 0 : newValue;
                value *= _modifiedMultiplier;
                value += _modifiedPersentIncrement * value;
            }
            return value;
        }

        /// <summary>
        /// Growth is linear for the increment and percent and geometric for the multiplier. At
        /// level 3, an increment of 2 at level one plus 1.5 per level gives 5, and a multiplier of
        /// 1 at level one growing by 1.2 per level becomes 1.44.
        /// </summary>
        protected void upgradeModifiedValues()
        {
            _modifiedIncrement = _incrementAtLevelOne + _levelIncrement * (_level - 1);
            _modifiedMultiplier = _multiplierAtLevelOne;
            // A per-level factor of 0 is skipped rather than applied, so the multiplier stays at
            // its level-one value instead of dropping to 0 above level 1.
            if (_multiplierPerLevelIncrement != 0)
            {
                _modifiedMultiplier *= VGMath.pow(_multiplierPerLevelIncrement, _level - 1);
            }

            _modifiedPersentIncrement = _percentIncrementAtLevelOne + _levelPercentIncrement * (_level - 1);
        }

        public override bool levelUp()
        {
            var levelupCompleted = base.levelUp();
            if (levelupCompleted)
            {
                upgradeModifiedValues();
            }

            return levelupCompleted;
        }

        public override bool levelDown()
        {
            var leveldownCompleted = base.levelDown();
            if (leveldownCompleted)
            {
                upgradeModifiedValues();
            }

            return leveldownCompleted;
        }

        public override int level
        {
            set
            {
                // Read before the base setter runs so the comparison sees the old level.
                bool shouldUpdateModifiedValues = _level != value;
                base.level = value;
                if (shouldUpdateModifiedValues)
                {
                    upgradeModifiedValues();
                }
            }
        }

        public int attribute
        {
            get { return _attribute;}
            set { _attribute = value;}
        }
    }
}
