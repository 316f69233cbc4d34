using TbsFramework.Grid;
using TbsFramework.Grid.GridStates;
using UnityEngine;

namespace TbsFramework.Players
{
    // Logic for a human player
    public class HumanPlayerTutorial : Player
    {
        [SerializeField] private Tutorial _tutorial;

        // A human player is ready to give input
        public override void Play(CellGrid cellGrid)
        {
            // The only difference from HumanPlayer is that the grid state is given the tutorial.
            cellGrid.CellGridState = new CellGridStateWaitingForInputTutorial(cellGrid, _tutorial);
        }
    }
}
