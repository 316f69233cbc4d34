/*
 * Base class for tutorial grid states; it holds the Tutorial given at construction as _tutorial
 * for subclasses.
 */
namespace TbsFramework.Grid.GridStates
{
    internal class CellGridStateTutorial : CellGridState
    {
        protected Tutorial _tutorial;
        public CellGridStateTutorial(CellGrid cellGrid, Tutorial tutorial) : base(cellGrid)
        {
            _tutorial = tutorial;
        }

        
    }
}
