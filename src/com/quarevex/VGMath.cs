/*
 * Static math helpers that wrap UnityEngine.Random and System.Math, plus float and double
 * constants for pi, degree-to-radian conversion, log base 2 of e and a small tolerance.
 */
using UnityEngine;

namespace com.quarevex
{
	public class VGMath
	{
		public static double random()
		{
			// Unity's float Random.Range includes both ends, so results lie in [0, 0.99999] and
			// never reach 1.
			return Random.Range(0f, 0.99999f);
		}

		public static int maxAB( int a, int b )
		{
			return ( (a <= b) ? b : a );
		}

		public static double maxAB( int a, double b )
		{
			return ( (a > b) ? a : b );
		}

		public static double minAB( int a, double b )
		{
			return ( (a < b) ? a : b );
		}
		
		public static double pow( double value, double exponent )
		{
			return System.Math.Pow(value, exponent);
		}

		public static double round( double val )
		{
			return System.Math.Round(val);
		}

		public static double atan( double val )
		{
			return System.Math.Atan(val);
		}
		
		public const float PI = 3.1415927f;

		/// <summary>
		/// Multiply degrees by this to get radians, e.g. 180 times it gives about 3.1415927.
		/// </summary>
		public const float PI_DIV_180 = 0.017453292f;
		
		public const double LOG2E = 1.4426950408889634;
		
		public const float EPSILON = 0.00001f;
	}
}
