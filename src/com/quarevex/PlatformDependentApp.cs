/*
 * Declares an application subclass of GAZApplication whose init method does nothing.
 */
using UnityEngine;
using com.quarevex;

namespace com.quarevex
{
	public class PlatformDependentApp : GAZApplication
	{
		public void init()
		{
			
		}
	}
}
