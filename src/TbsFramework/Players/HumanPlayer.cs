using TbsFramework.Grid;
using TbsFramework.Grid.GridStates;

namespace TbsFramework.Players
{
    // Logic for a human player
    public class HumanPlayer : Player
    {
        // A human player is ready to give input
        public override void Play(CellGrid cellGrid)
        {
            // Play returns at once; the human's turn goes on under this grid state.
            cellGrid.CellGridState = new CellGridStateWaitingForInput(cellGrid);
        }
    }
}
