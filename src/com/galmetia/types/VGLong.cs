using com.quarevex;

namespace com.galmetia.types
{
	/// <summary>
	/// A 64-bit id or number, kept as an object so it can be null and filled in place by
	/// Pack.getLong(VGLong).
	/// </summary>
	public class VGLong : VGObject
	{
		private long _value;

		public VGLong()
		{
		}

		public static VGLong fromString(string str)
		{
			VGLong result = new VGLong();
			result._value = long.Parse(str);
			return result;
		}

		public bool isEqual(VGLong other)
		{
			return _value == other._value;
		}

		public long value
		{
			get { return _value; }
			set { _value = value; }
		}
	}
}
