/*
 * Base for a unit's marking states: each holds its unit, applies its marking in Apply and decides
 * transitions in MakeTransition.
 */
using UnityEngine;

namespace TbsFramework.Units.UnitStates
{
    public abstract class UnitState
    {
        protected Unit _unit;

        public abstract void Apply();

        public abstract void MakeTransition(UnitState state);

        public UnitState(Unit unit)
        {
            _unit = unit;
        }
    }
}
