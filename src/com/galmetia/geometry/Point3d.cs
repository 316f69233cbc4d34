using com.quarevex;

namespace com.galmetia.geometry
{
	/// <summary>
	/// A point in space. Damage.Point holds one (null when a hit has no point).
	/// </summary>
	public class Point3d : VGObject
	{
		public double x;
		public double y;
		public double z;
	}
}
