/*
 * Final grid state; on entry it only calls CellGrid.EndGame and skips the base entry logic.
 */
namespace TbsFramework.Grid.GridStates
{
    public class CellGridStateGameOver : CellGridState
    {
        public CellGridStateGameOver(CellGrid cellGrid) : base(cellGrid)
        {

        }

        public override void OnStateEnter()
        {
            _cellGrid.EndGame();
        }
    }
}
