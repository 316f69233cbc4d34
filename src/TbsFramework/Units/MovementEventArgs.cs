/*
 * Event data for a unit move: the cell it left, the destination cell and the list of cells making
 * up its path.
 */
using System.Collections.Generic;
using TbsFramework.Cells;

namespace TbsFramework.Units
{
    public class MovementEventArgs : System.EventArgs
    {
        public Cell OriginCell;
        public Cell DestinationCell;
        public List<Cell> Path;

        public MovementEventArgs(Cell sourceCell, Cell destinationCell, List<Cell> path)
        {
            OriginCell = sourceCell;
            DestinationCell = destinationCell;
            Path = path;
        }
    }
}
