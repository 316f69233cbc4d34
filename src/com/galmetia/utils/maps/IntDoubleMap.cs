using System.Collections.Generic;
using com.quarevex;

namespace com.galmetia.utils.maps
{
	/// <summary>
	/// int to double map; a missing key reads as -1, like IntMap.
	/// </summary>
	public class IntDoubleMap : VGObject
	{
		private Dictionary<int, double> _values = new Dictionary<int, double>();

		public IntDoubleMap()
		{
		}

		public void setValue(int key, double value)
		{
			_values[key] = value;
		}

		public double getByKey(int key)
		{
			double value;
			return _values.TryGetValue(key, out value) ? value : -1;
		}

		public bool hasKey(int key)
		{
			return _values.ContainsKey(key);
		}
	}
}
