using com.quarevex;

namespace core.common.perk {
    /// <summary>
    /// Values for perkClass. PerkManager indexes IMMUNITY and MODIFIER perks and Perk.execute runs
    /// EXECUTABLE sub perks. The numbers have gaps, so compare against the constants.
    /// </summary>
    public class PerkClass : VGObject {
        /// <summary>
        /// To set which perk type is this perk
        /// Leave perkCLass as 0  for change this (default) type
        /// </summary>
        public const int NONE = 0;

        public const int EXECUTABLE = 3;

        public const int IMMUNITY = 4;

        public const int MODIFIER = 5;

        public const int PROJECTILE = 8;

        public const int DAMAGE = 9;

        public const int PULL = 10;

        public const int HEAL_PERK = 11;

        public const int TELEPORT = 20;

        public const int EMMITER = 21;

        public const int FLY = 22;

        public const int JUMP = 23;

        public const int TWO_ARROW = 24;

        public const int DISABLE = 25;

        public const int TARGET_FINDER_EFFECT = 26;

        public const int REFLECTION_BUFF = 27;

        public const int VISUAL = 28;

        public const int PROJECTILE_SPAWNER = 29;
    }
}
