/*
 * A named, serializable data unit holding a list of ints; the constructor keeps the list reference
 * it is given.
 */
using System;
using System.Collections.Generic;

namespace com.quarevex.data.dataUnit
{
	[Serializable]
	public class DataUnitIntVector : DataUnit
	{
		private List<int> _value;

		public DataUnitIntVector (string name, List<int> value) : base (name) {
			_value = value;
		}
		
		public List<int> value {
			get {return _value;} 
			set {_value = value;}
		}
	}
}
