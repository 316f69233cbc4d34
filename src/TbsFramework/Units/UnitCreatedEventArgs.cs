/*
 * Event data handing the newly created unit to subscribers.
 */
namespace TbsFramework.Units
{
    public class UnitCreatedEventArgs : System.EventArgs
    {
        public Unit unit;

        public UnitCreatedEventArgs(Unit unit)
        {
            this.unit = unit;
        }
    }
}
