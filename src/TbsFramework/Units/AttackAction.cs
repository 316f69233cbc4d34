/*
 * Immutable record of one attack: the damage it deals, the action points it costs and whether it
 * was a critical hit.
 */
namespace TbsFramework.Units
{
    public class AttackAction
    {
        public readonly int Damage;
        public readonly int ActionCost;
        public readonly bool IsCritical;

        public AttackAction(int damage, int actionCost, bool isCritical)
        {
            Damage = damage;
            ActionCost = actionCost;
            IsCritical = isCritical;
        }
    }
}
