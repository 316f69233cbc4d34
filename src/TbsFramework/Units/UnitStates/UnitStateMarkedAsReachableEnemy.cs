/*
 * Reachable-enemy marking state that keeps the attacker position it was built with and passes it
 * to MarkAsReachableEnemy on Apply, where EnemyUnit uses it to turn its shield; any next state is
 * applied and then stored.
 */
using UnityEngine;

namespace TbsFramework.Units.UnitStates
{
    public class UnitStateMarkedAsReachableEnemy : UnitState
    {
        private Vector3 _fromPosition = Vector3.zero;

        public UnitStateMarkedAsReachableEnemy(Unit unit, Vector3 fromPosition) : base(unit)
        {
            _fromPosition = fromPosition;
        }

        public override void Apply()
        {
            _unit.MarkAsReachableEnemy(_fromPosition);
        }

        public override void MakeTransition(UnitState state)
        {
            state.Apply();
            _unit.UnitState = state;
        }
    }
}
