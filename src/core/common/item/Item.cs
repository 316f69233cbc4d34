/*
 * An inventory entry with an id, an item class and an amount, plus stacking and ticking flags.
 * ItemManager reads these flags when it merges stacks and keeps its tick list. deserialize fills
 * the id and, only for stackable items, the amount, so stackable must be set before it is called.
 */
using core.common.perk.management;
using core.rpg.attribute;
using core.rpg.unit;
using com.galmetia.utils.serialization;
using com.quarevex;
using com.galmetia.app.common;
using com.galmetia.types;

namespace core.common.item {
    public class Item : CoreRPGObject, IIdentified {
        protected VGLong _id;
        protected int _itemClass = -1;
        protected int _amount = 1;
        /// <summary>
        /// The limit ItemManager.push checks before merging an incoming amount into this stack. It
        /// has no practical bound by default.
        /// </summary>
        public int maxStackableNumber = int.MaxValue;

        public bool stackable;

        public bool tickable = false;

        public Item() {

        }

        public override void destroy() {

        }

        public virtual void tick() {

        }

        public void deserialize(Pack pack) {
            // The Pack's long is converted to a string and parsed back as a VGLong.
            _id = VGLong.fromString(pack.getLong().ToString());
            if (stackable)
                _amount = pack.getInt();
        }

        public virtual VGLong id {
            get { return _id; }
            set { _id = value; }
        }

        public int itemClass {
            get { return _itemClass; }
            set { _itemClass = value; }
        }

        public bool isGift {
            get { return false; }
        }

        public virtual int amount {
            get {
                return _amount;
            }
            set {
                _amount = value;
            }
        }
    }
}
