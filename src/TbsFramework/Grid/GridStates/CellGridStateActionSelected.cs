/*
 * Drives the grid after a character unit has picked its heal action. The constructor selects the
 * unit and shows the click-to-heal hint. OnStateEnter collects the cells on the square ring
 * exactly ActionRange steps from the unit, unmarks every other cell and marks the ring as
 * interactable. A click on a healable target that passes the ring and team test returns to
 * CellGridStateUnitSelected and heals it. A click on any cell only returns to that state.
 * OnStateExit hides the hint, deselects the unit and unmarks every cell.
 */
using System.Collections.Generic;
using System.Linq;
using TbsFramework.Cells;
using TbsFramework.Units;

namespace TbsFramework.Grid.GridStates
{   
    
    class CellGridStateActionSelected : CellGridState
    {
        
        public CharacterUnit Unit;
        public int ActionRange;
        
        /// <summary>
        /// Ring cells keyed by cell Key; filled in OnStateEnter and read by the highlight and click
        /// checks.
        /// </summary>
        Dictionary<Pair, Cell> _cellsInRange;

        public CellGridStateActionSelected(CellGrid cellGrid, CharacterUnit unit, int actionRange) : base(cellGrid)
        {
            Unit = unit;
            ActionRange = actionRange;
            
            _cellsInRange = new Dictionary<Pair,Cell>();

            cellGrid.SetUnitSelected(unit);
            
            cellGrid.UiController.SetClickToHealInfo(true);
        }
        
        
        public override void OnCellDeselected(Cell cell)
        {
            base.OnCellDeselected(cell);
            // Reapplies the ring marking after the base handler, so deselecting a cell leaves the
            // ring still marked.
            TbsSquare.MarkInteractableCells(_cellsInRange);
            
        }

        public override void OnCellClicked(Cell cell)
        {
            
            

            if (Unit.IsUnitFree() && !FlyCamera.IsBlocked)
            {
                _cellGrid.CellGridState = new CellGridStateUnitSelected(_cellGrid, Unit);
            }
        }
        
        public override void OnUnitHighlighted(Unit unit)
        {
            // && binds tighter than ||, so this reads as (on the ring and same player) or the
            // acting unit itself; the acting unit passes even though its own cell is not on the
            // ring.
            if (_cellsInRange.ContainsKey(unit.Cell.Key) && unit.PlayerNumber.Equals(Unit.PlayerNumber) || unit.Equals(Unit))
            {
                unit.Highlight(null);
            }
        }
        public override void OnUnitClicked(Unit unit)
        {



            // No clicks are handled while the acting unit is busy or the fly camera is blocked.
            if (!Unit.IsUnitFree() || FlyCamera.IsBlocked)
            {
                return;
            }

            if (unit is CharacterUnit && (unit as CharacterUnit).CanBeHealed())
            {
                if (_cellsInRange.ContainsKey(unit.Cell.Key) && unit.PlayerNumber.Equals(Unit.PlayerNumber) || unit.Equals(Unit))
                {
                    _cellGrid.CellGridState = new CellGridStateUnitSelected(_cellGrid, Unit);
                    Unit.Heal(unit); 
                }
                
            }
        }

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            
            Unit.OnUnitSelected();
            
            int x = (int)Unit.Cell.OffsetCoord.x;
            int y = (int)Unit.Cell.OffsetCoord.y;

            // Scans the square from (x-ActionRange, y-ActionRange) to (x+ActionRange,
            // y+ActionRange); for example, x=5, y=5, range 1 visits (4..6, 4..6), nine positions.
            for (int i = x - ActionRange; i <= x + ActionRange; i++) 
            {
                for (int j = y - ActionRange; j <= y + ActionRange; j++) 
                {
                    // Keeps only the square's border: in the range-1 example, eight cells are kept
                    // and the centre (5,5) is skipped; range 2 keeps 16 cells; range 0 keeps just
                    // the unit's own cell.
                    if (i == x - ActionRange || i == x + ActionRange || j == y - ActionRange || j == y + ActionRange) 
                    {
                        Pair key = new Pair(i, j);
                        // Coordinates outside the grid have no entry and are skipped.
                        if (_cellGrid.CellsDictionary.TryGetValue(key, out var cell)) 
                        {
                            _cellsInRange.Add(cell.Key, cell);
                        }
                    }
                }
            }

            // Except compares key–value pairs, leaving every grid cell that is not on the ring.
            foreach (KeyValuePair<Pair, Cell> pair in _cellGrid.CellsDictionary.Except(_cellsInRange))
            {
                pair.Value.UnMark();
            }

            TbsSquare.MarkInteractableCells(_cellsInRange);
            
            
            


        }

        public override void OnStateExit()
        {
            _cellGrid.UiController.SetClickToHealInfo(false);

            Unit.OnUnitDeselected();
            foreach (Cell cell in _cellGrid.Cells)
            {
                cell.UnMark();
            }
        }
    }
}
