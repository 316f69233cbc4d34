/*
 * Perk that applies to a target only while it has a positive level, its condition holds, and the
 * owner-to-target value from MathUtils.distance2 is strictly below _distance2; it always reports
 * itself as tickable.
 */
using com.galmetia.geometry;
using com.galmetia.utils.math;

namespace core.common.perk
{
    public class Aura : Perk
    {
        /// <summary>
        /// Threshold compared against MathUtils.distance2 output; a target exactly at this value is
        /// out of range.
        /// </summary>
        protected int _distance2;

        public bool isEffective(ObjectInSpace targetUnit, ObjectInSpace auraOwner)
        {
            return _level > 0 && isConditionDone() && MathUtils.distance2(auraOwner.x, auraOwner.y, targetUnit.x, targetUnit.y) < _distance2;
        }

        public override bool tickable
        {
            get { return true; }
        }
    }
}
