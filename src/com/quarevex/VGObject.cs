/*
 * Base object whose getClassName returns the runtime type's short name, and subclasses may
 * override it.
 */
namespace com.quarevex
{
	public class VGObject
	{
		public VGObject()
		{
		}

		public virtual string getClassName()
		{
			return GetType ().Name;
		}
	}
}
