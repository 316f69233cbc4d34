/*
 * Declares a parameterless tick step that implementers run when called.
 */
namespace com.galmetia.app.common
{
	public interface ITickable
	{
		void tick();
	}
}
