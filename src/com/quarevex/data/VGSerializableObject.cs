using System;
using System.Collections.Generic;
using com.quarevex.data.dataUnit;

namespace com.quarevex.data
{
	/// <summary>
	/// The root object VGSharedObject writes to its file: the data units by name.
	/// </summary>
	[Serializable]
	public class VGSerializableObject
	{
		private Dictionary<string, DataUnit> _units = new Dictionary<string, DataUnit>();

		public VGSerializableObject()
		{
		}

		public bool hasKey(string key)
		{
			return _units.ContainsKey(key);
		}

		/// <summary>
		/// null for a missing key.
		/// </summary>
		public DataUnit get(string key)
		{
			DataUnit unit;
			return _units.TryGetValue(key, out unit) ? unit : null;
		}

		/// <summary>
		/// Adds the unit under its name, replacing a unit of that name.
		/// </summary>
		public void put(DataUnit unit)
		{
			_units[unit.name] = unit;
		}
	}
}
