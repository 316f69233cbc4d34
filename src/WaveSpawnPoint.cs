using System.Linq;
using TbsFramework.Cells;
using UnityEngine;

/// <summary>
/// A place at the edge of the board where a wave's unit appears and the cells it walks to.
/// A point serves one unit; after that it is used.
/// </summary>
public class WaveSpawnPoint : MonoBehaviour
{
    public Transform PlaceToSpawn;
    public Cell[] DestinationCells = new Cell[0];

    public bool IsUsed { get; set; }

    public bool CanBeUsed()
    {
        return !IsUsed && DestinationCells.Any(cell => !cell.IsTaken);
    }
}
