/*
 * A named, serializable data unit holding one long, kept in VGSerializableObject under its name.
 */
using System;

namespace com.quarevex.data.dataUnit
{
	[Serializable]
	public class DataUnitLong : DataUnit
	{
		private long _value = -1;

		public DataUnitLong (string name, long value) : base (name) {
			_value = value;
		}
		
		public long value {
			get {return _value;} 
			set {_value = value;}
		}
	}
}
