/*
 * A named, serializable data unit holding a list of strings; the constructor keeps the list
 * reference it is given.
 */
using System;
using System.Collections.Generic;

namespace com.quarevex.data.dataUnit
{
	[Serializable]
	public class DataUnitStringVector : DataUnit
	{
		private List<string> _value;

		public DataUnitStringVector (string name, List<string> value) : base (name) {
			_value = value;
		}
		
		public List<string> value {
			get {return _value;} 
			set {_value = value;}
		}
	}
}
