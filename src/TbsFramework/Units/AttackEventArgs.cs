/*
 * Event data naming the attacking unit, the defending unit and the damage dealt in one attack.
 */
namespace TbsFramework.Units
{
    public class AttackEventArgs : System.EventArgs
    {
        public Unit Attacker;
        public Unit Defender;
        public int Damage;

        public AttackEventArgs(Unit attacker, Unit defender, int damage)
        {
            Attacker = attacker;
            Defender = defender;
            Damage = damage;
        }
    }
}
