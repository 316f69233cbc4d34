/*
 * Map from integer resource type to integer amount, with arithmetic, comparison and Pack
 * deserialization. Amounts are kept XORed with CRYPT_MAGIC: writes go through setByType and reads
 * through getAmount, except in copyFrom, which copies stored values as they are. addByType is
 * virtual, and add and addIfDefined route through it, while decrease, multiply and setZero write
 * directly.
 */
using com.galmetia.utils.maps;
using com.galmetia.utils.serialization;
using com.quarevex;
using com.quarevex.util;

namespace core.common.resources
{
    public class Resources : VGObject
    {
        protected IntMap _values;
        protected const int CRYPT_MAGIC = 235602544;

        public Resources()
        {
            _values = new IntMap();
        }
        
        public void destroy()
        {
            
        }

        public Resources add(Resources resources)
        {
            foreach (var type in resources._values.keys)
            {
                addByType(type, resources.getAmount(type));
            }
            return this;
        }

        public int getAmount(int type)
        {
            // Round trip: setByType(t, 7) stores 7 ^ CRYPT_MAGIC, and this XOR restores 7.
            return _values.getByKey(type, CRYPT_MAGIC) ^ CRYPT_MAGIC;
        }

        public virtual void addByType(int type, int amount)
        {
            setByType(type, getAmount(type) + amount);
        }

        public void setByType(int type, int amount)
        {
            _values.setValue(type, amount ^ CRYPT_MAGIC);
        }

        public void setZero()
        {
            foreach (var type in _values.keys)
            {
                setByType(type, 0);
            }
        }

        /// <summary>
        /// Walks this object's own types, so only types present in both objects change; types only
        /// in the argument are ignored.
        /// </summary>
        public void addIfDefined(Resources resources)
        {
            foreach (var type in _values.keys)
            {
                if (resources._values.hasKey(type))
                {
                    addByType(type, resources.getAmount(type));
                }
            }
        }

        public void addByTypeIfDefined(int type, int amount)
        {
            if (_values.hasKey(type))
            {
                addByType(type, amount);
            }
        }

        /// <summary>
        /// Has no floor, so amounts can go negative, and it bypasses any addByType override.
        /// </summary>
        public Resources decrease(Resources resources)
        {
            foreach (var type in resources._values.keys)
            {
                var amount = resources.getAmount(type);
                var current = getAmount(type);
                setByType(type, current - amount);
            }

            return this;
        }

        public Resources multiply(double value)
        {
            foreach (var type in _values.keys)
            {
                // The int cast truncates toward zero: 7 * 0.5 gives 3 and -7 * 0.5 gives -3.
                var newAmount = (int)(getAmount(type) * value);
                setByType(type, newAmount);
            }

            return this;
        }

        /// <summary>
        /// Returns the first type, in the price's key order, whose amount here is below the price,
        /// or -1 when every type is covered; an empty price gives -1.
        /// </summary>
        public int getLackingResourceType(Resources price)
        {
            foreach (var type in price._values.keys)
            {
                if (!isEnoughByType(type, price.getAmount(type)))
                {
                    return type;
                }
            }

            return -1;
        }

        public bool isEnough(Resources resources)
        {
            return getLackingResourceType(resources) == -1;
        }

        public bool isEnoughByType(int type, int value)
        {
            return getAmount(type) >= value;
        }

        public Resources copyFrom(Resources res)
        {
            _values.clear();

            foreach (var type in res._values.keys)
            {
                // Copies stored values directly; both objects XOR with the same constant, so
                // amounts read back unchanged.
                _values.setValue(type, res._values.getByKey(type));
            }

            return this;
        }

        public Resources copy()
        {
            // Yields a base Resources even when called on a subclass.
            return new Resources().copyFrom(this);
        }

        public void deserialize(Pack pack)
        {
            // Replaces the whole map: a short count, then that many pairs of int type and int
            // amount.
            var size = pack.getShort();
            _values = new IntMap();
            for (int i = 0; i < size; i++)
            {
                var type = pack.getInt();
                var amount = pack.getInt();
                setByType(type, amount);
            }
        }

        public VGVector<int> getTypes()
        {
            return _values.keys;
        }

        /// <summary>
        /// Also true for an empty map.
        /// </summary>
        public bool isZero()
        {
            foreach (var type in _values.keys)
            {
                if (getAmount(type) != 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Only positive amounts count; a negative amount is skipped like zero.
        /// </summary>
        public int getFirstNonZeroValueType()
        {
            var types = getTypes();
            foreach (var type in types)
            {
                if (getAmount(type) > 0)
                {
                    return type;
                }
            }

            return -1;
        }

        /// <summary>
        /// Lists nonzero entries as type:amount joined by commas, e.g. 1:5,4:2 for amounts 5, 0 and
        /// 2 at types 1, 3 and 4; empty when all amounts are zero.
        /// </summary>
        public string toString()
        {
            string result = "";
            foreach (var type in _values.keys)
            {
                var amount = getAmount(type);
                if (amount != 0)
                {
                    if (result != "")
                    {
                        result = StringUtil.concatList(result, ",");
                    }
                    result = StringUtil.concatList(result, StringUtil.intToString(type), ":", StringUtil.intToString(amount));
                }
            }

            return result;
        }

        /// <summary>
        /// The base class allows the full amount; being virtual, subclasses can return less.
        /// </summary>
        public virtual int getAmountPossibleToAdd(int type, int amount)
        {
            return amount;
        }
    }
}
