using TbsFramework.Cells;
using TbsFramework.Units;

namespace TbsFramework.Grid.GridStates
{
    /// <summary>
    /// The tutorial's selected unit: it does what CellGridStateUnitSelected does (marks, moves,
    /// attacks, selects another unit), runs the tutorial's next step on each selection, and while
    /// the tutorial runs it takes only the marked unit, the marked zombie and the marked cell. A unit
    /// that ends next to a civilian of its side saves it.
    /// </summary>
    internal class CellGridStateUnitSelectedTutorial : CellGridStateTutorial
    {
        public Unit Unit { get; private set; }

        // Does the work of the framework state; the tutorial only filters what reaches it.
        private readonly CellGridStateUnitSelected _unitSelected;

        public CellGridStateUnitSelectedTutorial(CellGrid cellGrid, Unit unit, Tutorial tutorial) : base(cellGrid, tutorial)
        {
            Unit = unit;
            _unitSelected = new CellGridStateUnitSelected(cellGrid, unit);
        }

        public override void OnStateEnter()
        {
            _unitSelected.OnStateEnter();

            foreach (var other in _cellGrid.Units)
            {
                if (!other.IsInteractable && other.PlayerNumber == Unit.PlayerNumber && other.Cell.GetDistance(Unit.Cell) == 1)
                {
                    other.SetInteractable(true);
                }
            }

            _tutorial.OnUnitSelected(Unit);
        }

        public override void OnStateExit()
        {
            _unitSelected.OnStateExit();
        }

        public override void OnCellSelected(Cell cell)
        {
            _unitSelected.OnCellSelected(cell);
        }

        public override void OnCellDeselected(Cell cell)
        {
            _unitSelected.OnCellDeselected(cell);
        }

        public override void OnCellClicked(Cell cell)
        {
            if (_tutorial.IsInTutorialMode && cell != _tutorial.CellToGo)
            {
                return;
            }
            _unitSelected.OnCellClicked(cell);
        }

        public override void OnUnitHighlighted(Unit unit)
        {
            _unitSelected.OnUnitHighlighted(unit);
            _tutorial.OnUnitHighlighted(unit);
        }

        public override void OnUnitDehighlighted(Unit unit)
        {
            _unitSelected.OnUnitDehighlighted(unit);
        }

        public override void OnUnitClicked(Unit unit)
        {
            if (_tutorial.IsInTutorialMode && unit != _tutorial.UnitToSelect && unit != _tutorial.UnitToAttack)
            {
                return;
            }
            _unitSelected.OnUnitClicked(unit);
        }
    }
}
