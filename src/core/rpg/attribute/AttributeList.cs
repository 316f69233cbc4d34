/*
 * Stores one entity's attribute values in two maps, one for int-typed and one for double-typed
 * codes, plus a list of int tags. Attribute.instance.getType picks the map both when deserialize
 * reads a Pack and when getValue looks up a code, so the two agree only when the same type table
 * is in place for both. deserialize reads the attribute section, then the tag section, each led by
 * a count read with getShort.
 */
using UnityEngine;

using com.quarevex;
using com.galmetia.types;
using com.galmetia.utils.maps;
using com.galmetia.utils.serialization;

namespace core.rpg.attribute {
	public class AttributeList : VGObject {
		/// <summary>
		/// Holds byte, short, int and boolean codes; a boolean is stored as 1 or 0.
		/// </summary>
		protected IntMap _attributesInt;
		/// <summary>
		/// Holds float and double codes; floats are widened to double.
		/// </summary>
		protected IntDoubleMap _attributesDouble;
		/// <summary>
		/// Tags may repeat: addTag never checks, and removeTag drops only the first match.
		/// </summary>
		protected VGVector<int> _tags;

		public AttributeList() {
			_attributesInt = new IntMap();
			_attributesDouble = new IntDoubleMap();
			_tags = new VGVector<int>();
		}

		public void setInt(int attribute, int value) {
			_attributesInt.setValue(attribute, value);
		}

		public void setDouble(int attribute, double value) {
			_attributesDouble.setValue(attribute, value);
		}

		/// <summary>
		/// Float and double types are read from the double map and everything else from the int map.
		/// For example, with RPGAttribute set, BLOCK_CHANCE is TYPE_DOUBLE, so getInt(BLOCK_CHANCE)
		/// does not see its value.
		/// </summary>
		public double getValue(int attribute) {
			if (Attribute.instance == null) {
				Debug.Log("Error trying to get attribute: Attribute.instance is not set");
				return -1;
			}

			int type = Attribute.instance.getType(attribute);

            switch (type) {
                case PrimitiveType.TYPE_FLOAT:
                case PrimitiveType.TYPE_DOUBLE:
                    return _attributesDouble.getByKey(attribute);
            }

            return _attributesInt.getByKey(attribute);
        }

        public double getDouble(int attribute) {
			return _attributesDouble.getByKey(attribute);
		}

		public int getInt(int attribute) {
			return _attributesInt.getByKey(attribute);
		}

		public void addTag(int tag) {
			_tags.push(tag);
		}

		public void removeTag(int tag) {
			int i = _tags.indexOf(tag, 0);
			if (i != -1) {
				_tags.splice(i, 1);
			}
		}

		public bool hasTag(int tag) {
			return _tags.indexOf(tag, 0) != -1;
		}

		public bool hasAttribute(int attribute) {
			// Checks both maps, whatever type getType now gives the code.
			return _attributesInt.hasKey(attribute) || _attributesDouble.hasKey(attribute);
		}

		public void deserialize(Pack pack) {
			deserializeAttributeList(pack);
			deserializeTags(pack);
		}

		private void deserializeAttributeList(Pack pack) {
			// Example: a count of 2 is followed by two code and value pairs, each code read with
			// getInt and each value read according to its type.
			int length = pack.getShort();
			for (int i = 0; i < length; i++) {
				int attribute = pack.getInt();
				deserializeAttribute(pack, attribute);
			}
		}

		public void deserializeAttribute(Pack pack, int attribute) {
			// Each type uses a different Pack getter, so this table must match how the pack was
			// written for the reads that follow to line up.
			int type = Attribute.instance.getType(attribute);
            switch (type) {
                case PrimitiveType.TYPE_BYTE:
                    setInt(attribute, pack.getByte());
                    break;

                case PrimitiveType.TYPE_SHORT:
                    setInt(attribute, pack.getShort());
                    break;

                case PrimitiveType.TYPE_INT:
                    setInt(attribute, pack.getInt());
                    break;

                case PrimitiveType.TYPE_FLOAT:
                    setDouble(attribute, pack.getFloat());
                    break;

                case PrimitiveType.TYPE_DOUBLE:
                    setDouble(attribute, pack.getDouble());
                    break;

                case PrimitiveType.TYPE_BOOLEAN:
                    bool b = pack.getBoolean();
                    setInt(attribute, b ? 1 : 0);
                    break;

                // Unsigned bytes and shorts read no bytes and store no value.
                case PrimitiveType.TYPE_UBYTE:
                case PrimitiveType.TYPE_USHORT:
                    break;
            }
        }

        private void deserializeTags(Pack pack) {
			// Tags are appended, so deserializing into a list that already has tags keeps the old
			// ones.
			int length = pack.getShort();
			for (int i = 0; i < length; i++) {
				int tag = pack.getInt();
				addTag(tag);
			}
		}
	}
}
