/*
 * The base stored entry, carrying only its key name; subclasses add the typed value.
 */
using System;

namespace com.quarevex.data.dataUnit
{
	[Serializable]
	public class DataUnit
	{
		private String _name;
		
		public DataUnit(string name) {
			_name = name;
		}
		
		public string name {
			get {return _name;}
			protected set {
			    _name = value;
			}
		}
	}
}
