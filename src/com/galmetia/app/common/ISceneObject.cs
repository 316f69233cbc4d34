namespace com.galmetia.app.common
{
	/// <summary>
	/// What the chunk managers see of a scene object: its position, size and visibility.
	/// </summary>
	public interface ISceneObject
	{
		double x { get; }
		double y { get; }
		double width { get; }
		double height { get; }
		bool visible { get; set; }
	}
}
