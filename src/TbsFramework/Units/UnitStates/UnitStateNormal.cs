/*
 * Default unit state: applying it unmarks the unit, and a transition applies the next state before
 * making it the unit's current state.
 */
using TbsFramework.Units;

namespace TbsFramework.Units.UnitStates
{
    public class UnitStateNormal : UnitState
    {
        public UnitStateNormal(Unit unit) : base(unit) { }

        public override void Apply()
        {
            _unit.UnMark();
        }
        

        public override void MakeTransition(UnitState state)
        {
            state.Apply();
            _unit.UnitState = state;
        }
    }
}
