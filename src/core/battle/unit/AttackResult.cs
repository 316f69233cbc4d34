/*
 * Holds the outcome of one attack: a status code, which is one of the constants below, and an
 * optional Damage object that is null by default.
 */
using UnityEngine;
using com.quarevex;

namespace core.battle.unit {
    public class AttackResult : VGObject {
        
        public const int DAMAGE_DEALT = 0;
        public const int ALREADY_DEAD = 1;
        public const int REFLECTED = 2;
        public const int MISS = 3;
        public const int EVASION = 4;
        public const int BLOCK = 5;
        public const int IMMUNE = 6;

        public Damage damageDealt = null;
        /// <summary>
        /// -1 means no outcome has been assigned yet. Any other value is one of the constants
        /// above.
        /// </summary>
        public int status = -1;

        public AttackResult() {
        }

        public void destroy()
        {

        }
    }

}
