using com.quarevex;

namespace core.common.perk.executable
{
    /// <summary>
    /// Values for a perk's triggerOn and for a sub-effect's TRIGGER_ON. PerkManager indexes every
    /// perk whose trigger is not NONE. LEVEL_UP_PERK perks run from onLevelUpPerk, and TIMER
    /// sub-effects are ticked by SubEffects.
    /// </summary>
    public class TriggerType : VGObject
    {
        /// <summary>
        /// To set which type perk should be executable
        /// Leave Trigger_On as 0  for make an effect executable (default)
        /// </summary>
        public const int NONE = 0;
        /// <summary>
        /// Level up the upper Level Up Perk 
        /// </summary>
        public const int LEVEL_UP_PERK = 1;
        /// <summary>
        /// after Reload event
        /// </summary>
        public const int RELOAD = 2;
        /// <summary>
        /// after some time
        /// </summary>
        public const int TIMER = 3;
        /// <summary>
        /// after making a hit
        /// </summary>
        public const int HIT = 4;
        /// <summary>
        /// after making a kill
        /// </summary>
        public const int KILL = 5;
        /// <summary>
        /// after receiving a hit
        /// </summary>
        public const int GOT_HIT = 6;
        /// <summary>
        /// after dying
        /// </summary>
        public const int DEATH = 7;
        /// <summary>
        /// after using an ability
        /// </summary>
        public const int USE_ABILITY = 8;
        /// <summary>
        /// to controll from the game code.
        /// </summary>
        public const int MANUAL = 9;
        /// <summary>
        /// effect excutes when parent perk executes
        /// </summary>
        public const int PARENT_EXECUTION = 10;
        /// <summary>
        /// after use ability when you lose the battle
        /// </summary>
        public const int DEFEAT = 11;
        /// <summary>
        /// after use ability when you win the battle
        /// </summary>
        public const int VICTORY = 12;
        /// <summary>
        /// before battle starting, for example to summon a soldier
        /// </summary>
        public const int BEFORE_BATTLE = 13;

        public const int EFFECT_FINISHED = 14;

        public const int COLLISION = 15;

        public const int HEAL = 16;

        public const int REFLECTION = 17;

        /// <summary>
        /// Lists every constant, NONE included. A new constant must be added here too when a map is
        /// keyed from this list, or getByKey returns null for it.
        /// </summary>
        public static VGVector<int> getList() {
            VGVector<int> list = new VGVector<int>();
            list.push(NONE);
            list.push(LEVEL_UP_PERK);
            list.push(RELOAD);
            list.push(TIMER);
            list.push(HIT);
            list.push(KILL);
            list.push(GOT_HIT);
            list.push(DEATH);
            list.push(USE_ABILITY);
            list.push(MANUAL);
            list.push(PARENT_EXECUTION);
            list.push(DEFEAT);
            list.push(VICTORY);
            list.push(BEFORE_BATTLE);
            list.push(EFFECT_FINISHED);
            list.push(COLLISION);
            list.push(HEAL);
            list.push(REFLECTION);
            return list;
        }
    }
}
