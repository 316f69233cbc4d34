namespace com.galmetia.utils.math
{
	public class MathUtils
	{
		/// <summary>
		/// Squared distance between two points, to compare with a squared radius without a root.
		/// </summary>
		public static double distance2(double x1, double y1, double x2, double y2)
		{
			double dx = x2 - x1;
			double dy = y2 - y1;
			return dx * dx + dy * dy;
		}
	}
}
