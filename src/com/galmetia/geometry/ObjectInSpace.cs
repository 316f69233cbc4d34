namespace com.galmetia.geometry
{
	/// <summary>
	/// An object placed in space: the base of every RPG object, so units, items and perks carry a
	/// position. Auras measure on x and y; the damage code puts the ground grid on x and z.
	/// </summary>
	public class ObjectInSpace : Point3d
	{
	}
}
