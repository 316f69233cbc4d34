/*
 * Grid state for a turn played without input: on entry it runs the base entry logic, then clears
 * the mark on every cell.
 */
using TbsFramework.Cells;

namespace TbsFramework.Grid.GridStates
{
    public class CellGridStateAiTurn : CellGridState
    {
        public CellGridStateAiTurn(CellGrid cellGrid) : base(cellGrid)
        {

        }

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            foreach (Cell cell in _cellGrid.Cells)
            {
                cell.UnMark();
            }
        }
    }
}
