/*
 * A generic stored entry holding any value type. The parameterless constructor leaves name null
 * and value at its default until init sets both, as saveValue does.
 */
using System;

namespace com.quarevex.data.dataUnit
{
	[Serializable]
	public class DataUnit<TValue> : DataUnit
	{
		protected TValue _value;

		public DataUnit(string name, TValue defaultValue) : base (name)
		{
			_value = defaultValue;
		}

		public DataUnit() : base (null)
		{
		}
		
		public void init(string name, TValue value) {
			this.name = name;
			_value = value;
		}

		public TValue value
		{
			get {return _value;}
			set {_value = value;}
		}
	}
}
