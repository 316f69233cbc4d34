namespace TbsFramework.Grid.GridStates
{
    using TbsFramework.Cells;
    using TbsFramework.Units;
    
    /// Abstract class that defines state of the cell grid
    /// The actions that can be taken on a cell grid depend on its current game state
    public abstract class CellGridState 
    {
        /// <summary>
        /// Calls arrive through CellGrid's cell and unit event handlers and are forwarded to
        /// whichever state is current.
        /// </summary>
        public abstract void OnCellSelected(Cell cell);
        
        public abstract void OnCellDeselected(Cell cell);

        public abstract void OnCellClicked(Cell cell);

        public abstract void OnUnitHighlighted(Unit unit);

        public abstract void OnUnitDehighlighted(Unit unit);

        public abstract void OnUnitClicked(Unit unit);

        // Called when the game enters a state
        public virtual void OnStateEnter()
        {
        }

        // Called when the game exits a state
        public virtual void OnStateExit()
        {
        }
    }
}
