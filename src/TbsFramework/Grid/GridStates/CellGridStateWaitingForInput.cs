/*
 * Idle grid state while waiting for a player's move. Clicking an interactable unit of the current
 * player switches to CellGridStateUnitSelected for that unit. Other events go to the base
 * handlers.
 */
using TbsFramework.Units;

namespace TbsFramework.Grid.GridStates
{
    class CellGridStateWaitingForInput : CellGridState
    {
        public CellGridStateWaitingForInput(CellGrid cellGrid) : base(cellGrid)
        {
            
        }

        public override void OnUnitClicked(Unit unit)
        {
            if (unit.PlayerNumber.Equals(_cellGrid.CurrentPlayerNumber) && unit.IsInteractable)
            {
                _cellGrid.CellGridState = new CellGridStateUnitSelected(_cellGrid, unit);
            }
        }
    }
}
