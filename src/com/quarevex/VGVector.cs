/*
 * A generic List subclass that adds JavaScript-array-style operations working in place on the
 * list's own storage. Stack and queue operations (push, pop, shift, unshift) and resizing
 * (setLength) all change the same underlying list. The splice overloads and v return this so calls
 * can chain, while slice builds a new vector. sort runs a private recursive quicksort driven by a
 * caller-supplied three-way comparer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.quarevex
{
    public class VGVector<T> : List<T>
    {
        public VGVector() : base()
        {
        }

        public VGVector(int capacity) : base(capacity)
        {
        }

        /// <summary>
        /// Searches from fromIndex to the end and returns -1 when the item is absent; List.IndexOf
        /// throws if fromIndex is beyond Count.
        /// </summary>
        public int indexOf(T t, int fromIndex = 0)
        {
            return base.IndexOf(t, fromIndex);
        }

        private void reverse()
        {
            base.Reverse();
        }

        public void push(T t)
        {
            base.Add(t);
        }

        /// <summary>
        /// Appends each element of the given vector in its existing order.
        /// </summary>
        public void push(VGVector<T> vector)
        {
            for(int i =0 ; i < vector.Count; ++i)
            {
                base.Add(vector[i]);
            }
        }

        public int Length
        {
            get { return base.Count; }
        }

        public int length()
        {
            return base.Count;
        }

        public int getLength()
        {
            return base.Count;
        }

        /// <summary>
        /// Truncates when value is smaller, then sets Capacity, then pads with default(T). E.g.
        /// with 5 items, setLength(2) keeps items 0 and 1, and setLength(4) on 2 items adds two
        /// default values.
        /// </summary>
        public void setLength(int value)
        {
            if (value < base.Count) base.RemoveRange(value, base.Count - value);
            // Capacity is set only after RemoveRange, because List throws when Capacity would drop
            // below Count.
            base.Capacity = value;
            while (base.Count < value) base.Add(default(T));
        }

        public int size()
        {
            return base.Count;
        }

        /// <summary>
        /// Removes and returns the last item; Last() throws InvalidOperationException on an empty
        /// vector.
        /// </summary>
        public T pop()
        {
            T t = this.Last();
            base.RemoveAt(base.Count - 1);
            return t;
        }

        /// <summary>
        /// Remove deletes the first element equal to t, which is index 0 itself since that element
        /// is the first match; ElementAt(0) throws on an empty vector.
        /// </summary>
        public T shift()
        {
            T t = this.ElementAt(0);
            base.Remove(t);
            return t;
        }

        /// <summary>
        /// Copies items from startIndex up to but not including endIndex into a new vector and
        /// leaves this one unchanged; an endIndex at or below startIndex gives an empty result.
        /// </summary>
        public VGVector<T> slice(int startIndex, int endIndex)
        {
            VGVector<T> vector = new VGVector<T>();

            for (int i = startIndex; i < endIndex; ++i)
            {
                vector.Add(base[i]);
            }
            return vector;
        }

        /// <summary>
        /// These overloads remove in place and return this vector, not the removed items.
        /// </summary>
        public VGVector<T> splice(int startIndex, int deleteCount)
        {
            base.RemoveRange(startIndex, deleteCount);
            return this;
        }

        public VGVector<T> splice(int startIndex)
        {
            base.RemoveRange(startIndex, base.Count - startIndex);
            return this;
        }

        /// <summary>
        /// Replaces deleteCount items at index with the single value, e.g. [a,b,c,d].splice(1,2,x)
        /// gives [a,x,d].
        /// </summary>
        public VGVector<T> splice(int index, int deleteCount, T value)
        {
            base.RemoveRange(index, deleteCount);
            base.Insert(index, value);
            return this;
        }

        /// <summary>
        /// Hoare-style quicksort over the inclusive range [low, high]. Passing low = high = 0 means
        /// the whole list, so high becomes Count-1, or 0 for an empty list.
        /// </summary>
        private void quickSort(Func<T, T, int> compareFunction, int low = 0, int high = 0)
        {
            if (low == 0 && high == 0)
            {
                high = base.Count - 1;

                if (high < 0)
                {
                    high = 0;
                }
            }

            // A one-element range, or an empty list, needs no work.
            if (low == high)
            {
                return;
            }

            int i = low;
            int j = high;
            int middle = (low + high) / 2;

            // The pivot value is read once before any swap, so later swaps cannot change it.
            T pivot = base[middle];

            do
            {
                // Advances i past items that order before the pivot, stopping at high.
                while (i < high)
                {
                    if (compareFunction(base[i], pivot) >= 0) break;

                    if( i < high)
                    {
                        i++;
                    }
                }

                // Moves j down past items that order after the pivot, stopping at low.
                while (j > low)
                {
                    if (compareFunction(pivot, base[j]) >= 0) break;

                    j--;
                }

                // Swaps the out-of-place pair and steps both indices inward; the loop repeats
                // until i and j cross.
                if (i <= j )
                {
                    T temp = base[i];
                    base[i] = base[j];
                    base[j] = temp;

                    i++;
                    j--;
                }
            }
            while (i <= j);
            

            // Recurses on [low, j] and [i, high] only when each has more than one item, so a
            // recursive call never passes the 0,0 whole-list pair.
            if (low < j)
            {
                this.quickSort(compareFunction, low, j);
            }
            if (i < high)
            {
                this.quickSort(compareFunction, i, high);
            }
        }

        /// <summary>
        /// Sorts in place; compareFunction returns negative, zero or positive as CompareTo does,
        /// and equal items may change order.
        /// </summary>
        public void sort(Func<T, T, int> compareFunction)
        {
            this.quickSort(compareFunction, 0, 0);
        }

        public T get(int index)
        {
            return base[index];
        }

        public void set(int index, T value)
        {
            base[index] = value;
        }

        /// <summary>
        /// Inserts at the front and returns the new count, e.g. 3 items become 4.
        /// </summary>
        public int unshift(T value)
        {
            base.Insert(0, value);
            return base.Count;
        }

        public VGVector<T> v()
        {
            return this;
        }
    }
}
