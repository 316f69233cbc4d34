/*
 * Exposes an object's id as a VGLong reference, read-only here.
 */
using com.galmetia.types;

namespace com.galmetia.app.common
{
	public interface IIdentified
	{
		VGLong id { get; }
	}
}
