using System;
using System.Collections.Generic;
using TbsFramework.Pathfinding.DataStructs;
using TbsFramework.Units;
using UnityEngine;
using UnityEngine.EventSystems;

namespace TbsFramework.Cells
{
    /// <summary>
    /// One field of the battle board. It raises the mouse events the grid passes on to its state,
    /// keeps who stands on it, and counts the characters that see it (fog of war).
    /// </summary>
    public abstract class Cell : MonoBehaviour, IGraphNode
    {
        [SerializeField] private Vector2 _offsetCoord;

        /// <summary>Occupied by a unit or blocked.</summary>
        public bool IsTaken;
        /// <summary>A permanent obstacle: never a destination nor a place to drop loot.</summary>
        public bool AlwaysTaken;
        /// <summary>Part of the mission's end zone.</summary>
        public bool IsEndPoint;
        public float MovementCost = 1;

        // Visibility is counted, because the characters' views overlap.
        private int _viewers;

        public event EventHandler CellClicked;
        public event EventHandler CellHighlighted;
        public event EventHandler CellDehighlighted;
        public event EventHandler CellDiscovered;
        public event EventHandler CellHidden;

        /// <summary>Position of the cell on the board, (column, row).</summary>
        public Vector2 OffsetCoord { get { return _offsetCoord; } set { _offsetCoord = value; } }

        /// <summary>The key of this cell in CellGrid.CellsDictionary.</summary>
        public Pair Key { get { return new Pair((int)OffsetCoord.x, (int)OffsetCoord.y); } }

        public Unit CurrentUnit { get; set; }

        public bool IsVisible { get { return _viewers > 0; } }

        protected virtual void OnMouseDown()
        {
            if (EventSystem.current.IsPointerOverGameObject() == false && FlyCamera.IsBlocked == false)
            {
                CellClicked?.Invoke(this, new EventArgs());
            }
        }

        protected virtual void OnMouseEnter()
        {
            if (EventSystem.current.IsPointerOverGameObject() == false && FlyCamera.IsBlocked == false)
            {
                CellHighlighted?.Invoke(this, new EventArgs());
            }
        }

        protected virtual void OnMouseExit()
        {
            CellDehighlighted?.Invoke(this, new EventArgs());
        }

        public void MarkAsVisible()
        {
            _viewers++;
            if (_viewers == 1)
            {
                CellDiscovered?.Invoke(this, new EventArgs());
            }
        }

        public void UnmarkAsVisible()
        {
            if (_viewers == 0) return;
            _viewers--;
            if (_viewers == 0)
            {
                CellHidden?.Invoke(this, new EventArgs());
            }
        }

        /// <summary>Called when a unit ends its move on this cell.</summary>
        public virtual void OnCellReached()
        {
        }

        public abstract int GetDistance(Cell other);

        int IGraphNode.GetDistance(IGraphNode other)
        {
            return GetDistance(other as Cell);
        }

        public abstract List<Cell> GetNeighbours(List<Cell> cells);
        public abstract List<Cell> GetNeighbours(Dictionary<Pair, Cell> cells);

        public abstract void MarkAsHighlighted();
        public abstract void MarkAsReachable(bool withAllActionPoints);
        public abstract void UnMark();
        /// <summary>The tutorial's target: a mark of its own, kept while the other marks change.</summary>
        public abstract void MarkAsObjective();
        public abstract void UnMarkAsObjective();
    }
}
