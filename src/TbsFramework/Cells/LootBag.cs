using TbsFramework.Units;
using UnityEngine;

namespace TbsFramework.Cells
{
    /// <summary>
    /// The loot lying on a cell. The bag shows while it holds any.
    /// </summary>
    public class LootBag : MonoBehaviour
    {
        [SerializeField] private GameObject _bag;
        [SerializeField] private int _loot;

        public int Loot { get { return _loot; } }

        private void Start()
        {
            _bag.SetActive(_loot > 0);
        }

        public void AddLoot(int loot)
        {
            _loot += loot;
            _bag.SetActive(_loot > 0);
        }

        /// <summary>
        /// The unit takes the whole bag; what it can't carry is dropped back on the cell.
        /// </summary>
        public void GetLoot(Unit unit)
        {
            int loot = _loot;
            _loot = 0;
            _bag.SetActive(false);
            unit.CollectLootAndDropOverload(loot);
        }
    }
}
