/*
 * Translates device key codes to universal codes through an integer map. The map is protected and
 * init is virtual, and the map starts empty, so filling it is left to derived classes.
 */
using com.quarevex;
using com.galmetia.utils.maps;

namespace com.galmetia.ui.input
{
	public class	InputDeviceKey :	VGObject
	{
		protected IntMap	_keyToUniversalKey = null;
		
		public InputDeviceKey()
		{
			_keyToUniversalKey = new IntMap();
		}
		
		//===========================================================
		// PUBLIC FUNCTIONS
		//===========================================================

		public bool isKey(int keyCode, int universalKeyCode)
		{
		    return (getKeyCode(keyCode) == universalKeyCode);
		}
		
		public int getKeyCode(int keyCode)
		{
		    if (_keyToUniversalKey.hasKey(keyCode) == true)
		    {
		        return _keyToUniversalKey.getByKey(keyCode);
		    }
		    // An unmapped code gives -1. As a result, isKey returns true for an unmapped key only
		    // when asked about -1.
		    return -1;
		}

		public virtual void init()
		{
		    
		}
		
		public void clear()
		{
			
		}
	}
}
