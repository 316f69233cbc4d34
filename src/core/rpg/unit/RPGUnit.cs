/*
 * Adds a level with a level-up hook, hit-point checks and HP events to Unit; the events go out
 * through Unit's dispatcher with the unit as their target.
 */
using core.rpg.attribute;

namespace core.rpg.unit
{
    /// <summary>
    /// A unit with hit points and a level. Raising the level calls onLevelUp with the levels got.
    /// </summary>
    public class RPGUnit : Unit
    {
        protected int _level = 1;

        public int level
        {
            get { return _level; }
            set
            {
                // The gain is the new level minus the old, so going from 3 to 5 calls
                // onLevelUp(2); setting the same or a lower level changes the value without
                // calling it.
                int levelsGot = value - _level;
                _level = value;
                if (levelsGot > 0)
                    onLevelUp(levelsGot);
            }
        }

        public virtual void onLevelUp(int levelsGot)
        {
        }

        public virtual bool wounded
        {
            // Current HP is read unmodified, while max HP goes through innate and external
            // modification.
            get { return getAttributeInt(RPGAttribute.CURRENT_HP) < getModifiedAttribute(RPGAttribute.MAX_HP); }
        }

        public virtual bool dead
        {
            get { return getAttributeInt(RPGAttribute.CURRENT_HP) <= 0; }
        }

        public virtual void dispatchDead()
        {
            dispatchEvent(new UnitEvent(UnitEvent.UNIT_DEAD));
        }

        public virtual void dispatchHpChanged()
        {
            dispatchEvent(new UnitEvent(UnitEvent.UNIT_HP_CHANGED));
        }
    }
}
