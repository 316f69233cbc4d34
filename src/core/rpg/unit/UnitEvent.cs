/*
 * Names the unit event types as string constants; RPGUnit sends UNIT_DEAD and UNIT_HP_CHANGED
 * through the unit's dispatcher.
 */
using com.quarevex.events;

namespace core.rpg.unit
{
    public class UnitEvent : VGEvent
    {
        public const string UNIT_KILLED = "unitKilled";
        public const string UNIT_GOT_DAMAGE = "unitGotDamage";
        public const string UNIT_DEAD = "unitDead";
        public const string UNIT_HP_CHANGED = "unitHpChanged";

        public UnitEvent(string type) : base(type)
        {
        }
    }
}
