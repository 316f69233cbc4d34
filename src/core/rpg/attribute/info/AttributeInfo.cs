/*
 * Reads an Info's base fields and then four numbers from a Pack in a fixed order, and exposes them
 * read-only. The lower and upper limits are read with getInt, while k and a are read with getFloat
 * and widened to double.
 */
using com.galmetia.utils.serialization;
using com.quarevex;
using UnityEngine;

using core.common.infos;

namespace core.rpg.attribute.info {
	public class AttributeInfo : Info {
		int _lowerLimit;
		int _upperLimit;

		double _k;
		double _a;

		public AttributeInfo() {}

		public override void deserialize(Pack pack) {
			base.deserialize(pack);
			_lowerLimit = pack.getInt();
			_upperLimit = pack.getInt();
			_k = pack.getFloat();
			_a = pack.getFloat();
		}

		public int lowerLimit {
			get => _lowerLimit;
		}

		public int upperLimit {
			get => _upperLimit;
		}

		public double k {
			get => _k;
		}

		public double a {
			get => _a;
		}
	}
}
