/*
 * A stored entry holding a double under a key; the constructor always overwrites the -1
 * initializer.
 */
using System;

namespace com.quarevex.data.dataUnit
{
	[Serializable]
	public class DataUnitFloat : DataUnit
	{
		private double _value = -1;

		public DataUnitFloat (string name, double value) : base (name) {
			_value = value;
		}
		
		public double value {
			get {return _value;} 
			set {_value = value;}
		}
	}
}
