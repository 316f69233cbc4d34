/*
 * Maps a fixed set of int keys, given at construction, to perk lists. Each key gets its own empty
 * list, and getByKey finds it by linear scan. A key outside the set returns null, so callers must
 * either check for null or pass only known keys.
 */
using UnityEngine;
using com.quarevex;

namespace core.common.perk {
    public class PerkMap : VGObject {
        VGVector<int> _keys;
        VGVector<VGVector<Perk>> _values;
        public PerkMap(VGVector<int> keys) {
            _keys = new VGVector<int>();
            _values = new VGVector<VGVector<Perk>>();
            // The keys are copied into a new vector, so later changes to the argument do not
            // affect the map.
            foreach (int type in keys) {
                _keys.push(type);
                _values.push(new VGVector<Perk>());
            }
        }
        public void destroy() {
            for (int i = 0; i < _values.Length; i++) {
            }
        }

        public VGVector<VGVector<Perk>> values {
            get {
                return _values;
            }
        }

        public VGVector<Perk> getByKey(int key) {
            // If a key was given twice, the first matching list is returned.
            for (int i = 0; i < _keys.Length; i++) {
                if (_keys.get(i) == key)
                    return _values.get(i);
            }
            return null;
        }
    }
}
