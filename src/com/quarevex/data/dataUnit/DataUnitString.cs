/*
 * A stored entry holding a string under a key; the constructor replaces the empty-string
 * initializer, so the value can end up null.
 */
using System;

namespace com.quarevex.data.dataUnit
{
	[Serializable]
	public class DataUnitString : DataUnit
	{
		private string _value = "";

		public DataUnitString (string name, string value)
			: base (name)
		{
			_value = value;
		}

		public string value {
			get {return _value;}
			set {_value = value;}
		}
	}
}
