using UnityEngine;
using TbsFramework.Grid;

namespace TbsFramework.Players
{
    /// <summary>
    /// Abstract class of player.
    /// Defines what every player should have.
    /// </summary>
    public abstract class Player : MonoBehaviour
    {
        // Every player should have player number
        public int PlayerNumber;

        // In this method CellGrid.CellGridState should be overriden
        // CellGrid.CellGridState is responsible for what actions can be done by player
        public abstract void Play(CellGrid cellGrid);
    }
}
