/*
 * Finished marking state: Apply shows the unit as finished, and MakeTransition accepts only a
 * UnitStateNormal, applying it before storing it; any other requested state is ignored.
 */
namespace TbsFramework.Units.UnitStates
{
    public class UnitStateMarkedAsFinished : UnitState
    {
        public UnitStateMarkedAsFinished(Unit unit) : base(unit)
        {
        }

        public override void Apply()
        {
            _unit.MarkAsFinished();
        }

        public override void MakeTransition(UnitState state)
        {
            if (state is UnitStateNormal)
            {
                state.Apply();
                _unit.UnitState = state;
            }       
        }
    }
}
