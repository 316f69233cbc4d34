/*
 * Holds one input event as a mutable record: an action code, an x and y value, and whether it was
 * pressed or released. The constructor sets every field, and each property reads or writes its
 * field with no checks. The two flags are independent, so both may be true or both false at once.
 */
using com.quarevex;

namespace com.galmetia.ui.input
{
	public class InputAction : VGObject
	{
		private int _actionCode = 0;
		private double _x = 0d;
		private double _y = 0d;
		private bool _pressed = false;
		private bool _released = false;
		
		public InputAction(int action, double xVal, double yVal, bool wasPressed, bool wasReleased)
		{
			_actionCode = action;
			_x = xVal;
			_y = yVal;
			_pressed = wasPressed;
			_released = wasReleased;
		}
		
		//============================================================
		// ACCESSORS
		//============================================================
		
		public int actionCode
		{
			get
			{
				return _actionCode;
			}
			
			set
			{
				_actionCode = value;
			}			
		}
		
		public double x
		{
			get
			{
				return _x;
			}
			
			set
			{
				_x = value;
			}			
		}
		
		public double y
		{
			get
			{
				return _y;
			}
			
			set
			{
				_y = value;
			}			
		}
		
		public bool pressed
		{
			get
			{
				return _pressed;
			}
			
			set
			{
				_pressed = value;
			}
		}
		
		public bool released
		{
			get
			{
				return _released;
			}
			
			set
			{
				_released = value;
			}		
		}
		
	}
}
