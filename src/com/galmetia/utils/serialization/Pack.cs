using System;
using System.Buffers.Binary;
using System.Text;
using com.galmetia.types;

namespace com.galmetia.utils.serialization
{
	/// <summary>
	/// A byte buffer read from a cursor, in big-endian order (Endian._BIG_ENDIAN), like an AS3
	/// ByteArray. Serializable, so VGStorage can keep one.
	/// </summary>
	[Serializable]
	public class Pack
	{
		private byte[] _bytes;
		private int _position;

		public Pack(int length)
		{
			_bytes = new byte[length];
		}

		public Pack(byte[] bytes)
		{
			_bytes = bytes;
		}

		/// <summary>
		/// A copy of the other pack's bytes, read from the start.
		/// </summary>
		public Pack(Pack other)
		{
			_bytes = (byte[]) other._bytes.Clone();
		}

		public void setBytes(byte[] bytes)
		{
			Array.Copy(bytes, _bytes, bytes.Length);
			_position = 0;
		}

		private ReadOnlySpan<byte> take(int count)
		{
			ReadOnlySpan<byte> span = new ReadOnlySpan<byte>(_bytes, _position, count);
			_position += count;
			return span;
		}

		public int getByte()
		{
			return (sbyte) take(1)[0];
		}

		public bool getBoolean()
		{
			return take(1)[0] != 0;
		}

		public short getShort()
		{
			return BinaryPrimitives.ReadInt16BigEndian(take(2));
		}

		public int getInt()
		{
			return BinaryPrimitives.ReadInt32BigEndian(take(4));
		}

		public long getLong()
		{
			return BinaryPrimitives.ReadInt64BigEndian(take(8));
		}

		public void getLong(VGLong into)
		{
			into.value = getLong();
		}

		public float getFloat()
		{
			return BinaryPrimitives.ReadSingleBigEndian(take(4));
		}

		public double getDouble()
		{
			return BinaryPrimitives.ReadDoubleBigEndian(take(8));
		}

		/// <summary>
		/// An unsigned 2-byte length, then that many bytes of UTF-8.
		/// </summary>
		public string getUTF()
		{
			int length = BinaryPrimitives.ReadUInt16BigEndian(take(2));
			return Encoding.UTF8.GetString(take(length));
		}
	}
}
