/*
 * A named, serializable data unit holding one int, kept in VGSerializableObject under its name.
 */
using System;

namespace com.quarevex.data.dataUnit
{
	[Serializable]
	public class DataUnitInt : DataUnit
	{
		private int _value = -1;

		public DataUnitInt (string name, int value) : base (name) {
			_value = value;
		}
		
		public int value {
			get {return _value;} 
			set {_value = value;}
		}
	}
}
