namespace TbsFramework.Grid.GridStates
{
    using TbsFramework.Cells;
    using TbsFramework.Units;
    
    /// Abstract class that defines state of the cell grid
    /// The actions that can be taken on a cell grid depend on its current game state
    public abstract class CellGridState 
    {
        protected CellGrid _cellGrid;

        protected CellGridState(CellGrid cellGrid)
        {
            _cellGrid = cellGrid;
        }

        /// <summary>
        /// Calls arrive through CellGrid's cell and unit event handlers and are forwarded to
        /// whichever state is current.
        /// </summary>
        public virtual void OnCellSelected(Cell cell)
        {
            cell.MarkAsHighlighted();
        }
        
        public virtual void OnCellDeselected(Cell cell)
        {
            cell.UnMark();
        }

        public virtual void OnCellClicked(Cell cell)
        {
        }

        public virtual void OnUnitHighlighted(Unit unit)
        {
            unit.Highlight(_cellGrid.CellsDictionary);
        }

        public virtual void OnUnitDehighlighted(Unit unit)
        {
            unit.Dehighlight();
        }

        public virtual void OnUnitClicked(Unit unit)
        {
        }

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
