using System.Collections.Generic;
using TbsFramework.Units;
using UnityEngine;

namespace TbsFramework.Cells
{
    /// <summary>
    /// A square cell: four neighbours, Manhattan distance. Its marks are child objects that are
    /// switched on and off; its fog shows while no character sees it; it holds a loot bag.
    /// </summary>
    public class TbsSquare : Cell
    {
        [Header("Marks")]
        [SerializeField] private GameObject _highlightMark;
        [SerializeField] private GameObject _reachableMark;
        [SerializeField] private GameObject _reachableWithAllPointsMark;
        [SerializeField] private GameObject _interactableMark;
        [SerializeField] private GameObject _observedMark;
        [SerializeField] private GameObject _fog;
        [SerializeField] private GameObject _objectiveMark;

        public LootBag LootBag;

        private List<Cell> _neighbours;

        private static readonly Vector2[] _directions =
        {
            new Vector2(1, 0), new Vector2(-1, 0), new Vector2(0, 1), new Vector2(0, -1)
        };

        public void Initialize(UIController uiController)
        {
            CellDiscovered += (sender, e) => _fog.SetActive(false);
            CellHidden += (sender, e) => _fog.SetActive(true);
            _fog.SetActive(!IsVisible);
        }

        public override int GetDistance(Cell other)
        {
            return (int)(Mathf.Abs(OffsetCoord.x - other.OffsetCoord.x) + Mathf.Abs(OffsetCoord.y - other.OffsetCoord.y));
        }

        /// <summary>
        /// The neighbours are found once, at load, and kept.
        /// </summary>
        public override List<Cell> GetNeighbours(List<Cell> cells)
        {
            if (_neighbours == null)
            {
                _neighbours = new List<Cell>();
                foreach (var direction in _directions)
                {
                    var neighbour = cells.Find(c => c.OffsetCoord == OffsetCoord + direction);
                    if (neighbour != null) _neighbours.Add(neighbour);
                }
            }
            return _neighbours;
        }

        public override List<Cell> GetNeighbours(Dictionary<Pair, Cell> cells)
        {
            var neighbours = new List<Cell>();
            foreach (var direction in _directions)
            {
                if (cells.TryGetValue(new Pair(Key.First + (int)direction.x, Key.Second + (int)direction.y), out Cell neighbour))
                {
                    neighbours.Add(neighbour);
                }
            }
            return neighbours;
        }

        /// <summary>
        /// The loot of a dying unit lies on this cell.
        /// </summary>
        public void DropLoot(Unit from)
        {
            LootBag.AddLoot(from.Loot);
            from.Loot = 0;
        }

        /// <summary>
        /// What the unit carries above its capacity stays on this cell.
        /// </summary>
        public void DropOverloadedLoot(Unit unit)
        {
            if (unit.Loot > unit.LootCapacity)
            {
                LootBag.AddLoot(unit.Loot - unit.LootCapacity);
                unit.Loot = unit.LootCapacity;
            }
        }

        public static void MarkInteractableCells(Dictionary<Pair, Cell> cells)
        {
            foreach (var cell in cells.Values)
            {
                (cell as TbsSquare).SetMark(m => m._interactableMark);
            }
        }

        public static void MarkObservedCells(Dictionary<Pair, Cell> cells)
        {
            foreach (var cell in cells.Values)
            {
                (cell as TbsSquare).SetMark(m => m._observedMark);
            }
        }

        public override void MarkAsHighlighted()
        {
            SetMark(m => m._highlightMark);
        }

        /// <summary>
        /// Reachable with one action point, or only with all of the unit's points.
        /// </summary>
        public override void MarkAsReachable(bool withAllActionPoints)
        {
            SetMark(m => withAllActionPoints ? m._reachableWithAllPointsMark : m._reachableMark);
        }

        public override void UnMark()
        {
            SetMark(m => null);
        }

        public override void MarkAsObjective()
        {
            _objectiveMark.SetActive(true);
        }

        public override void UnMarkAsObjective()
        {
            _objectiveMark.SetActive(false);
        }

        // One mark at a time.
        private void SetMark(System.Func<TbsSquare, GameObject> mark)
        {
            var shown = mark(this);
            foreach (var m in new[] { _highlightMark, _reachableMark, _reachableWithAllPointsMark, _interactableMark, _observedMark })
            {
                m.SetActive(m == shown);
            }
        }
    }
}
