/*
 * BinaryFormatter helpers. Serialize writes an object graph to a new memory stream, Deserialize
 * rewinds a stream and reads it back, and CloneBySerialization chains the two into a deep copy. A
 * failed round trip shows up as a propagated exception.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace com.quarevex.util
{
	public class UnitySerializationCheckerUtil
	{

		public static Stream Serialize(object source)
		{
			IFormatter formatter = new BinaryFormatter();
			// The stream is left positioned at its end, which is why Deserialize resets Position
			// to 0 before reading.
			Stream stream = new MemoryStream();
			formatter.Serialize(stream, source);
			return stream;
		}
		
		public static T Deserialize<T>(Stream stream)
		{
			BinaryFormatter formatter = new BinaryFormatter();
			stream.Position = 0;
			return (T) formatter.Deserialize(stream);
		}
		
		public static T CloneBySerialization<T>(T source)
		{
			return Deserialize<T>(Serialize(source));
		}
		
		public static void AssertRoundTripSerializationIsPossible<T>(T source)
		{
			CloneBySerialization(source);
		}
		
	}
}
