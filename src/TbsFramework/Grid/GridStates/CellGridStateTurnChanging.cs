/*
 * Runs as a turn passes. If the game has ended it switches to the game-over state and stops.
 * Otherwise it shows the fly-camera UI for player 0, hides it for any other player, and announces
 * whose turn it is.
 */
namespace TbsFramework.Grid.GridStates
{
    class CellGridStateTurnChanging : CellGridState
    {
        public CellGridStateTurnChanging(CellGrid cellGrid) : base(cellGrid)
        {

        }

        public override void OnStateEnter()
        {
            if (_cellGrid.IsGameEnded())
            {
                _cellGrid.CellGridState = new CellGridStateGameOver(_cellGrid);
                // Returning here keeps the UI and turn banner untouched once the game is over.
                return;
            }

            if (_cellGrid.CurrentPlayerNumber == 0)
            {
                FlyCamera.DoShowUI();
            }
            else
            {
                FlyCamera.DoHideUI();
            }


            
            
            _cellGrid.UiController.ShowWhoseTurn(_cellGrid.CurrentPlayerNumber);



        }
    }
}
