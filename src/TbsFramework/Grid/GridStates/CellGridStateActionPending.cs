/*
 * A grid state that adds only a constructor and inherits every handler.
 */
namespace TbsFramework.Grid.GridStates
{
    class CellGridStateActionPending : CellGridState
    {
        public CellGridStateActionPending(CellGrid cellGrid) : base(cellGrid)
        {
            
        }
    }
}
