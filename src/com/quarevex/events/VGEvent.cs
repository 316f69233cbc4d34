/*
 * An event object carrying a type string, the handler it is delivered to and the dispatcher
 * reported as its source. The type names are public static fields rather than constants, so
 * assigning one changes the string that every later registration and dispatch compares against.
 */
using System;

namespace com.quarevex.events
{
	public class VGEvent
	{
		public static string INIT = "init";
		
		public static string ENTER_FRAME = "enterFrame";
		
		public static string MOUSE_DOWN = "mouseDown";
		
		public static string MOUSE_UP = "mouseUp";
		
		public static string MOUSE_MOVE = "mouseMove";
		
		public static string COMPLETE = "complete";

		/// <summary>
		/// The string differs from the field name; matching is done on the string, so registering
		/// with "partLoaded" would never fire.
		/// </summary>
		public static string PART_LOADED = "textureLoaded";
		
		public static string PRELOADER_DISPLAYED = "preloaderDisplayed";
		
		public static string MOUSE_LEAVE = "mouseLeave";
		
		public static string APP_UNPAUSE = "appUnpause";

		public static string PROGRESSED = "progress";
		
		public static string CONNECT = "connect";

		public static string CLOSE = "close";

		public static string FAILED = "failed";
		

		private string _type;
		private Action<VGEvent> _handler;
		/// <summary>
		/// Set by VGEventDispatcher, before each handler call, to the dispatcher itself or to its
		/// TargetOverride.
		/// </summary>
		private IEventDispatcher _currentTarget;
		
		public VGEvent(string type) {
			_type = type;
			_handler = null;
		}
		
		public VGEvent(string type, bool bubbles, bool cancelable) {
			_type = type;
			_handler = null;
		}
		
		public string type {
			get { return _type; }
		}
		
		public Action<VGEvent> handler {
			get { return _handler; }
			set { _handler = value; }
		}
		
		public IEventDispatcher currentTarget {
			get { return _currentTarget; }
			set { _currentTarget = value; }
		}
		
		public void preventDefault()
		{
			
		}
		
		public void stopPropagation()
		{
			
		}
	}

}
