/*
 * Gives read-only access to an object's integer level.
 */
namespace com.galmetia.app.common
{
	public interface IHaveLevel
	{
		int level { get; }
	}
}
