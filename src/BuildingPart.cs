using TbsFramework.Cells;
using TbsFramework.Units;
using UnityEngine;

/// <summary>
/// A part of a building (a wall, a door) standing on a cell. Each hit takes one of its hit points;
/// at none it is broken and its model is gone.
/// </summary>
public class BuildingPart : MonoBehaviour, IAttackable
{
    [SerializeField] private Cell _cell;
    [SerializeField] private int _playerNumber;
    [SerializeField] private int _hitPoints = 3;
    [SerializeField] private GameObject _model;

    public Cell Cell { get { return _cell; } set { _cell = value; } }
    public int PlayerNumber { get { return _playerNumber; } set { _playerNumber = value; } }
    public int HitPoints { get { return _hitPoints; } set { _hitPoints = value; } }
    public bool IsTargetable { get { return HitPoints > 0; } }

    public void DefendHandler(Unit aggressor, int damage)
    {
        HitPoints -= damage;
        if (HitPoints <= 0)
        {
            _model.SetActive(false);
        }
    }
}
