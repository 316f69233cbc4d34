using core.battle.perk;
using core.common.perk;
using core.rpg.unit;

namespace core.battle.skill
{
    /// <summary>
    /// The damage code compares weaponClass with WeaponClass values to pick the accuracy
    /// attribute and the melee power bonus.
    /// </summary>
    public class ShootingSkill : Skill
    {
        protected int _weaponClass;

        public int weaponClass
        {
            get
            {
                return _weaponClass;
            }
        }
    }
}
