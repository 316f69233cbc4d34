/*
 * Keeps an ordered list of items plus a second list holding only the tickable ones, and tick
 * forwards to that second list alone. Items enter through push, which may fold a stackable item
 * into an existing stack of the same type instead of adding it. They leave through remove or
 * removeByType, and each of these removals also drops the item from the tick list. The lookup
 * methods scan the whole list in insertion order.
 */
using com.quarevex;
using com.galmetia.types;

namespace core.common.item {
    public class ItemManager : VGObject {
        protected VGVector<Item> _items;

        /// <summary>
        /// A subset of _items. addTickable and removeTickable keep it in step with the tickable
        /// flag.
        /// </summary>
        protected VGVector<Item> _tickable;

        public ItemManager() {
            _items = new VGVector<Item>();
            _tickable = new VGVector<Item>();
        }

        public virtual void destroy() {
            for (int i = 0; i < items.Length; i++) {
                Item item = _items.get(i);
            }
        }

        public void tick() {
            foreach (Item item in _tickable) {
                item.tick();
            }
        }

        /// <summary>
        /// For a stackable item, the first existing item of the same type with room takes the whole
        /// incoming amount. A stack of 8 with max 10 plus 2 becomes 10; plus 3 does not fit, so the
        /// scan moves on. If no stack fits, the incoming item itself is added.
        /// </summary>
        public virtual void push(Item item) {
            if (item.stackable) {
                for (int i = 0; i < _items.Length; i++) {
                    Item tmpItem = _items.get(i);
                    if ((tmpItem.type == item.type) && (tmpItem.amount + item.amount <= tmpItem.maxStackableNumber)) {
                        tmpItem.amount += item.amount;
                        // A negative amount shrinks the stack, and a stack reaching exactly 0 is
                        // removed, from the tick list too.
                        if ((tmpItem.amount) == 0) {
                            _items.splice(i, 1);
                            removeTickable(tmpItem);
                        }
                        // After a merge the incoming item object is not stored; only the existing
                        // stack's amount changed.
                        return;
                    }
                }
            }
            // Reached for non-stackable items, or when no same-type stack had room.
            _items.push(item);
            addTickable(item);
        }

        public void addTickable(Item item) {
            if (item.tickable)
                _tickable.push(item);
        }

        /// <summary>
        /// Matches by reference through indexOf. An item that is not in the list is ignored.
        /// </summary>
        public virtual void remove(Item item) {
            int index = _items.indexOf(item);
            if (index != -1) {
                _items.splice(index, 1);
                removeTickable(item);
            }
        }

        public void removeTickable(Item item) {
            if (item.tickable) {
                int index = _tickable.indexOf(item);
                _tickable.splice(index, 1);
            }
        }

        public VGVector<Item> items {
            get { return _items; }
        }

        /// <summary>
        /// Sums the amounts of every item of the type, so split stacks add up: stacks of 10 and 4
        /// give 14.
        /// </summary>
        public int getAmountOf(int type) {
            int result = 0;
            foreach (Item item in _items) {
                if (item.type == type)
                    result += item.amount;
            }
            return result;
        }

        /// <summary>
        /// Returns a new vector holding the matching items in list order.
        /// </summary>
        public VGVector<Item> getItemsOfType(int type) {
            VGVector<Item> result = new VGVector<Item>();
            foreach (Item item in _items) {
                if (item.type == type)
                    result.push(item);
            }
            return result;
        }

        /// <summary>
        /// Returns the earliest-added matching item, or null when none match.
        /// </summary>
        public Item getFirstItemOfType(int type) {
            foreach (Item item in _items) {
                if (item.type == type)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// A null query returns null at once. Items with a null id are skipped, and the rest are
        /// compared with isEqual.
        /// </summary>
        public Item getItemById(VGLong id) {
            if (id == null) return null;
            foreach (Item item in _items) {
                if (item.id != null && item.id.isEqual(id))
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Takes amount units of the type from stacks in list order, stopping once amount reaches
        /// 0. With stacks of 3 and 5, removing 4 deletes the first stack, leaving 1 to take, and
        /// the second becomes 4. If the type holds less than requested, all of its stacks are
        /// removed.
        /// </summary>
        public void removeByType(int type, int amount) {
            for (int i = 0; i < _items.Length && amount > 0; i++) {
                Item item = _items.get(i);
                if (item.type == type) {
                    // The comparison is strict, so an exact match such as 5 of 5 takes the else
                    // branch and the stack is removed rather than left at 0.
                    if (item.amount > amount) {
                        item.amount -= amount;
                        amount = 0;
                    } else {
                        amount -= item.amount;
                        _items.splice(i, 1);
                        removeTickable(item);
                        // Steps back so that the item which slid into slot i after the splice is
                        // examined next.
                        i--;
                    }
                }
            }
        }
    }
}
