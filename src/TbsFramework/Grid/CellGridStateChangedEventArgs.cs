namespace TbsFramework.Grid
{
    using System;
    using Grid.GridStates;

    /// Custom event class that stores information about game state change
    public class CellGridStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// This state has already been entered when the event is raised.
        /// </summary>
        public CellGridState State;

        public CellGridStateChangedEventArgs(CellGridState state)
        {
            this.State = state;
        }
    }
}
