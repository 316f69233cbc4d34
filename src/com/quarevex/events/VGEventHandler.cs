/*
 * Holds one VGEvent alongside an overridable onEvent hook that does nothing here; the stored event
 * starts null and changes only through setEvent.
 */
namespace com.quarevex.events  {
	public class VGEventHandler  {
		private VGEvent _event;
		
		public VGEventHandler() {
			_event = null;
		}
		public virtual void onEvent(VGEvent e) {}
		
		public VGEvent getEvent() {
			return _event;
		}
		
		public void setEvent(VGEvent e) {
			_event = e;
		}
		
		public string toString() {
			return "VGEventHandler";
		}
	}
}
