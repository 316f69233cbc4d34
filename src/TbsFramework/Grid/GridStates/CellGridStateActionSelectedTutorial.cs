/*
 * Handles the heal-action step of a tutorial for one character unit. Construction selects the unit
 * and shows the click-to-heal hint. OnStateEnter gathers the cells lying exactly ActionRange steps
 * away on a square ring, unmarks all others and marks the ring as interactable. Clicking a
 * healable friendly unit on the ring, or the acting unit itself, moves to
 * CellGridStateUnitSelectedTutorial with the same tutorial and then heals the target. OnStateExit
 * removes the hint, deselects the unit and clears every cell's mark.
 */
using System.Collections.Generic;
using System.Linq;
using TbsFramework.Cells;
using TbsFramework.Units;

namespace TbsFramework.Grid.GridStates
{   
    
    class CellGridStateActionSelectedTutorial : CellGridStateTutorial
    {
        
        public CharacterUnit Unit;
        public int ActionRange;
        
        /// <summary>
        /// Ring cells keyed by cell Key, built on state entry and used to filter highlights and
        /// clicks.
        /// </summary>
        Dictionary<Pair, Cell> _cellsInRange;

        public CellGridStateActionSelectedTutorial(CellGrid cellGrid, CharacterUnit unit, int actionRange, Tutorial tutorial) : base(cellGrid, tutorial)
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
            // Restores the ring marking after the base deselect handling.
            TbsSquare.MarkInteractableCells(_cellsInRange);
            
        }

        public override void OnCellClicked(Cell cell)
        {
            
            // The branch is empty, so a cell click never changes state here; only a valid unit
            // click moves on.
            if (Unit.IsUnitFree() && !FlyCamera.IsBlocked)
            {

            }
        }
        
        public override void OnUnitHighlighted(Unit unit)
        {
            // Parsed as (ring cell and same player) or the acting unit, so the acting unit always
            // qualifies.
            if (_cellsInRange.ContainsKey(unit.Cell.Key) && unit.PlayerNumber.Equals(Unit.PlayerNumber) || unit.Equals(Unit))
            {
                unit.Highlight(null);
            }
        }
        public override void OnUnitClicked(Unit unit)
        {



            // Input is ignored while the acting unit is not free or the fly camera is blocked.
            if (!Unit.IsUnitFree() || FlyCamera.IsBlocked)
            {
                return;
            }

            if (unit is CharacterUnit && (unit as CharacterUnit).CanBeHealed())
            {
                if (_cellsInRange.ContainsKey(unit.Cell.Key) && unit.PlayerNumber.Equals(Unit.PlayerNumber) || unit.Equals(Unit))
                {
                    // The tutorial reference is passed on so the next state stays in tutorial
                    // mode.
                    _cellGrid.CellGridState = new CellGridStateUnitSelectedTutorial(_cellGrid, Unit, _tutorial);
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

            // Visits every offset within ActionRange on both axes; with x=2, y=3, range 1 it
            // covers (1..3, 2..4).
            for (int i = x - ActionRange; i <= x + ActionRange; i++) 
            {
                for (int j = y - ActionRange; j <= y + ActionRange; j++) 
                {
                    // Only border positions pass: the 3×3 example gives eight cells, skipping
                    // (2,3); range 0 leaves just the unit's cell.
                    if (i == x - ActionRange || i == x + ActionRange || j == y - ActionRange || j == y + ActionRange) 
                    {
                        Pair key = new Pair(i, j);
                        // Positions off the grid are dropped.
                        if (_cellGrid.CellsDictionary.TryGetValue(key, out var cell)) 
                        {
                            _cellsInRange.Add(cell.Key, cell);
                        }
                    }
                }
            }

            // Every cell not on the ring is unmarked before the ring is marked.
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
