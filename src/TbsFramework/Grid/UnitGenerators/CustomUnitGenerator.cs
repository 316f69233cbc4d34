using System.Collections.Generic;
using System.Linq;
using TbsFramework.Units;
using TbsFramework.Units.UnitStates;
using UnityEngine;

namespace TbsFramework.Grid.UnitGenerators
{
    /// <summary>
    /// Takes the units placed in the scene under UnitsParent. Each one stands on the cell nearest
    /// to it, is snapped onto it, initialized and unmarked.
    /// </summary>
    public class CustomUnitGenerator : MonoBehaviour, IUnitGenerator
    {
        public Transform UnitsParent;

        public IEnumerable<Unit> SpawnUnits(CellGrid cellGrid)
        {
            var units = new List<Unit>();
            foreach (Transform child in UnitsParent)
            {
                var unit = child.GetComponent<Unit>();
                if (unit == null) continue;

                var cell = cellGrid.Cells.OrderBy(c => Vector3.Distance(c.transform.position, unit.transform.position)).First();
                unit.Cell = cell;
                unit.transform.position = cell.transform.position;
                unit.Initialize(cellGrid);
                // Each starts unmarked.
                unit.SetState(new UnitStateNormal(unit));
                units.Add(unit);
            }
            return units;
        }
    }
}
