using System.Collections.Generic;
using com.quarevex;

namespace com.galmetia.utils.maps
{
	/// <summary>
	/// int to int map. keys keep the order in which they were first set; setting an existing key
	/// changes its value only, so keys may be iterated while values are set.
	/// </summary>
	public class IntMap : VGObject
	{
		private VGVector<int> _keys = new VGVector<int>();
		private Dictionary<int, int> _values = new Dictionary<int, int>();

		public IntMap()
		{
		}

		public void setValue(int key, int value)
		{
			if (!_values.ContainsKey(key))
				_keys.push(key);
			_values[key] = value;
		}

		/// <summary>
		/// -1 for a missing key, the "unset" value of every attribute reader.
		/// </summary>
		public int getByKey(int key)
		{
			return getByKey(key, -1);
		}

		public int getByKey(int key, int defaultValue)
		{
			int value;
			return _values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public bool hasKey(int key)
		{
			return _values.ContainsKey(key);
		}

		public void clear()
		{
			_keys.Clear();
			_values.Clear();
		}

		public VGVector<int> keys
		{
			get { return _keys; }
		}
	}
}
