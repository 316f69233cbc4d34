using System.Collections.Generic;
using TbsFramework.Cells;
using TbsFramework.Units;
using TbsFramework.Units.UnitStates;

namespace TbsFramework.Grid.GridStates
{
    /// <summary>
    /// The player's unit is selected: the cells it can reach and the enemies it can attack are
    /// marked. A marked cell moves it there, a marked enemy is attacked, another own unit is
    /// selected instead, and a click anywhere else deselects it. Everything is recomputed from
    /// the unit's action points and cell each time the state is entered.
    /// </summary>
    public class CellGridStateUnitSelected : CellGridState
    {
        public Unit Unit { get; private set; }

        private Dictionary<Pair, Cell> _cellsInOnePointRange;
        private Dictionary<Pair, Cell> _cellsInTwoPointsRange;
        private List<Unit> _unitsInRange = new List<Unit>();

        public CellGridStateUnitSelected(CellGrid cellGrid, Unit unit) : base(cellGrid)
        {
            Unit = unit;
        }

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            _cellGrid.SetUnitSelected(Unit);
            Unit.OnUnitSelected();

            Unit.GetAvailableDestinations(_cellGrid.CellsDictionary, out _cellsInOnePointRange, out _cellsInTwoPointsRange);
            MarkDestinations();

            foreach (var other in _cellGrid.Units)
            {
                // Only enemies the squad sees can be clicked.
                if (other.PlayerNumber != Unit.PlayerNumber && other.IsTargetable && other.Cell.IsVisible
                    && Unit.IsAttackable(Unit.Cell, other.Cell, other.PlayerNumber))
                {
                    other.SetState(new UnitStateMarkedAsReachableEnemy(other, Unit.transform.position));
                    _unitsInRange.Add(other);
                }
            }
        }

        /// <summary>
        /// A destination stays marked when the cursor leaves it.
        /// </summary>
        public override void OnCellDeselected(Cell cell)
        {
            base.OnCellDeselected(cell);
            if (_cellsInOnePointRange.ContainsKey(cell.Key)) cell.MarkAsReachable(false);
            if (_cellsInTwoPointsRange.ContainsKey(cell.Key)) cell.MarkAsReachable(true);
        }

        public override void OnCellClicked(Cell cell)
        {
            if (!Unit.IsUnitFree() || FlyCamera.IsBlocked)
            {
                return;
            }

            if (!_cellsInOnePointRange.ContainsKey(cell.Key) && !_cellsInTwoPointsRange.ContainsKey(cell.Key))
            {
                _cellGrid.CellGridState = new CellGridStateWaitingForInput(_cellGrid);
                return;
            }

            var path = Unit.FindPath(cell);
            // The board waits while the unit walks; it is selected again when it arrives.
            _cellGrid.CellGridState = new CellGridStateActionPending(_cellGrid);
            Unit.Move(cell, path, _cellGrid.CellsDictionary);
        }

        public override void OnUnitClicked(Unit unit)
        {
            if (!Unit.IsUnitFree() || FlyCamera.IsBlocked || unit == Unit)
            {
                return;
            }

            if (unit.PlayerNumber == Unit.PlayerNumber)
            {
                if (unit.IsInteractable)
                {
                    _cellGrid.CellGridState = new CellGridStateUnitSelected(_cellGrid, unit);
                }
            }
            else if (_unitsInRange.Contains(unit))
            {
                // The board waits during the attack; the attacker is selected again at its end.
                _cellGrid.CellGridState = new CellGridStateActionPending(_cellGrid);
                Unit.AttackHandler(unit);
            }
        }

        public override void OnStateExit()
        {
            Unit.OnUnitDeselected();
            foreach (var unit in _unitsInRange)
            {
                unit.SetState(new UnitStateNormal(unit));
            }
            foreach (var cell in _cellGrid.Cells)
            {
                cell.UnMark();
            }
        }

        private void MarkDestinations()
        {
            foreach (var cell in _cellsInOnePointRange.Values) cell.MarkAsReachable(false);
            foreach (var cell in _cellsInTwoPointsRange.Values) cell.MarkAsReachable(true);
        }
    }
}
