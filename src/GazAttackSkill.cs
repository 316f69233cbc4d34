/*
 * Binds a shooting skill to a Weapon and keeps the inherited weapon class in step with the
 * weapon's type via WeaponFactory.getWeaponClassByType.
 */
using core.battle.skill;

public class GazAttackSkill : ShootingSkill {
    private Weapon _weapon;

    public Weapon Weapon {
        get => _weapon;
        set {
            _weapon = value;
            if (_weapon != null) {
                _weaponClass = WeaponFactory.getWeaponClassByType(_weapon.type);
            }
        }
    }

    public GazAttackSkill(Weapon weapon) {
        _weapon = weapon;
        _weaponClass = WeaponFactory.getWeaponClassByType(weapon.type);
    }
}
