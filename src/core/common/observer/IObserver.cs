/*
 * Receives a parameterless notice when an observed object changes.
 */
namespace core.common.observer
{
    public interface IObserver
    {
        void OnObjectChanged();
    }
}
