using TbsFramework.Units;

namespace TbsFramework.Grid.GridStates
{
    /// <summary>
    /// The tutorial's wait for input: hovering a unit may start a lesson, and while the tutorial
    /// runs only the unit it marked can be selected.
    /// </summary>
    internal class CellGridStateWaitingForInputTutorial : CellGridStateTutorial
    {
        public CellGridStateWaitingForInputTutorial(CellGrid cellGrid, Tutorial tutorial) : base(cellGrid, tutorial)
        {
        }

        public override void OnUnitHighlighted(Unit unit)
        {
            base.OnUnitHighlighted(unit);
            _tutorial.OnUnitHighlighted(unit);
        }

        public override void OnUnitClicked(Unit unit)
        {
            if (_tutorial.IsInTutorialMode && unit != _tutorial.UnitToSelect)
            {
                return;
            }
            if (unit.PlayerNumber.Equals(_cellGrid.CurrentPlayerNumber) && unit.IsInteractable)
            {
                _cellGrid.CellGridState = new CellGridStateUnitSelectedTutorial(_cellGrid, unit, _tutorial);
            }
        }
    }
}
