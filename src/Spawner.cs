using System.Collections.Generic;
using System.Linq;
using TbsFramework.Cells;
using TbsFramework.Grid;
using TbsFramework.Grid.GridStates;
using TbsFramework.Units;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A zombie nest on the board. It holds zombies that it lets out, one every few AI turns, onto a
/// free exit cell. The selected character destroys it by attacking it from within its weapon's
/// range: every zombie still inside is attacked, and the nest is gone.
/// </summary>
public class Spawner : MonoBehaviour
{
    [SerializeField] private CellGrid _cellGrid;
    [SerializeField] private UIController _uiController;
    [SerializeField] private Transform _unitsParent;
    [SerializeField] private List<Unit> _unitsInside = new List<Unit>();
    [SerializeField] private Cell[] _exitCells = new Cell[0];
    [SerializeField] private int _turnsBetweenSpawns = 2;
    [SerializeField] private int _attackCost = 2;
    [SerializeField] private GameObject _model;

    private int _turnsToSpawn;

    public bool IsDestroyed { get; private set; }

    public int UnitInsideCount { get { return _unitsInside.Count(unit => unit.HitPoints > 0); } }

    public bool SpawnerTurnActive { get; private set; }

    private void Start()
    {
        _cellGrid.AddSpawner(this);
        _turnsToSpawn = _turnsBetweenSpawns;
    }

    /// <summary>
    /// Counts down; at zero the camera goes to the nest and a zombie comes out and walks to its
    /// exit cell. SpawnerTurnActive holds until it is there.
    /// </summary>
    public void SpawnerTurn()
    {
        if (IsDestroyed || UnitInsideCount == 0) return;
        if (--_turnsToSpawn > 0) return;

        var exit = _exitCells.FirstOrDefault(cell => !cell.IsTaken);
        if (exit == null) return;

        _turnsToSpawn = _turnsBetweenSpawns;
        SpawnerTurnActive = true;
        var unit = _unitsInside.First(u => u.HitPoints > 0);
        _unitsInside.Remove(unit);

        FlyCamera.Instance.MoveTo(transform.position, false, () =>
        {
            unit.transform.SetParent(_unitsParent);
            unit.gameObject.SetActive(true);
            unit.Cell = exit;
            unit.Initialize(_cellGrid);
            unit.MoveWithoutGrid(exit, () => SpawnerTurnActive = false);
            _cellGrid.AddUnit(unit);
        }, 1f);
    }

    private void OnMouseDown()
    {
        var unit = _uiController.SelectedUnit;
        if (IsDestroyed || unit == null || !unit.IsUnitFree() || FlyCamera.IsBlocked || EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }

        int distance = GetComponentsInChildren<Cell>().Min(cell => cell.GetDistance(unit.Cell));
        if (unit.ActionPoints < _attackCost || !unit.IsWeaponLoaded() || distance > unit.Weapon.Stats.Range)
        {
            return;
        }

        _cellGrid.CellGridState = new CellGridStateActionPending(_cellGrid);
        unit.AttackInSpawnerHandler(_unitsInside.Where(u => u.HitPoints > 0).ToArray(), _attackCost, () =>
        {
            IsDestroyed = true;
            _model.SetActive(false);
            _cellGrid.CellGridState = new CellGridStateUnitSelected(_cellGrid, unit);
        });
    }
}
