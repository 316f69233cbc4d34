/*
 * Friendly marking state: Apply calls MarkAsFriendly, and MakeTransition applies any requested
 * state, then stores it as the unit's current state.
 */
namespace TbsFramework.Units.UnitStates
{
    public class UnitStateMarkedAsFriendly : UnitState
    {
        public UnitStateMarkedAsFriendly(Unit unit) : base(unit)
        {
        }

        public override void Apply()
        {
            _unit.MarkAsFriendly();
        }

        public override void MakeTransition(UnitState state)
        {
            state.Apply();
            _unit.UnitState = state;
        }
    }
}
