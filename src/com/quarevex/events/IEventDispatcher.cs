using System;

namespace com.quarevex.events
{
	/// <summary>
	/// What VGEventDispatcher offers; an event's currentTarget is the dispatcher that sent it.
	/// </summary>
	public interface IEventDispatcher
	{
		void addEventListener(string type, Action<VGEvent> handler);
		void removeEventListener(string type, Action<VGEvent> handler);
		void dispatchEvent(VGEvent e);
	}
}
