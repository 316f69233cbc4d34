using System.Collections.Generic;
using TbsFramework.Units;

namespace TbsFramework.Grid.UnitGenerators
{
    /// <summary>
    /// Gives the grid the units the battle starts with, each on its cell and initialized.
    /// </summary>
    public interface IUnitGenerator
    {
        IEnumerable<Unit> SpawnUnits(CellGrid cellGrid);
    }
}
