/*
 * Keeps a list of handler delegates per event type and, on dispatch, calls them synchronously in
 * the order they were added. Each handler receives a fresh VGEvent that names that handler and the
 * current target, which is the dispatcher or TargetOverride when one is set. The object passed to
 * dispatchEvent is never handed to a handler; only its type is carried over.
 */
using System;
using System.Collections.Generic; 

namespace com.quarevex.events  {
	public class VGEventDispatcher : IEventDispatcher  {
		
		private SortedDictionary<string, List<Action<VGEvent>>> _listenerMap;
		private IEventDispatcher _targetOverride;
		
		public VGEventDispatcher() {
			_listenerMap = new SortedDictionary<string, List<Action<VGEvent>>>();
		}
		
		/// <summary>
		/// Returns without adding when the handler is already listed for this type. Delegate
		/// equality compares target and method, so the same method on the same object is added only
		/// once.
		/// </summary>
		public void addEventListener(string type, Action<VGEvent> handler) {
			List<Action<VGEvent>> handlers = null;
			if (_listenerMap.TryGetValue(type, out handlers) && handlers != null) {
				for (int i = 0; i < handlers.Count; i++)
				{
					if(handlers[i] == handler) return;
				}
			}
			
			if (!_listenerMap.ContainsKey(type))  {
				List<Action<VGEvent>> newHandler = new List<Action<VGEvent>>();
				newHandler.Add(handler);
				_listenerMap[type] = newHandler;
			}
			else {
				_listenerMap[type].Add(handler);
			}
		}
		

		/// <summary>
		/// Removes only the first matching entry, and drops the type key once its list is empty so
		/// that dispatchEvent returns early for it.
		/// </summary>
		public void removeEventListener(string type, Action<VGEvent> handler) {
			if (!_listenerMap.ContainsKey(type)) return;
			
			List<Action<VGEvent>> handlerArray = _listenerMap[type];
			if (handlerArray.Count == 0) return;
			
			for (int i = 0; i < handlerArray.Count; i++) {
				if (handlerArray[i] == handler) {
					handlerArray.RemoveAt(i);
					break;
				}
			}
			if (handlerArray.Count == 0) {
				_listenerMap.Remove(type);
			}
		}
		
		public virtual void dispatchEvent(VGEvent e) {
			if (!_listenerMap.ContainsKey(e.type)) return;
			
			// A copy, so that a handler that removes itself does not make the next one miss the event.
			List<Action<VGEvent>> handlerArray = new List<Action<VGEvent>>(_listenerMap[e.type]);
			for (int i = 0; i < handlerArray.Count; i++) {
				// A separate event per handler, so a handler that changes handler or currentTarget
				// cannot affect the next one.
				VGEvent newEvent = new VGEvent(e.type);
				newEvent.handler = handlerArray[i];
				newEvent.currentTarget = _targetOverride != null ? _targetOverride : this;
				handlerArray[i](newEvent);
			}
		}
		
		/// <summary>
		/// Write-only; setting null makes dispatch report this dispatcher as the target again.
		/// </summary>
		public IEventDispatcher TargetOverride {
			set { _targetOverride = value; }
		}
	}

}
