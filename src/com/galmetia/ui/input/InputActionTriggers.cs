/*
 * Integer codes for when a binding fires: on press, on release, or on a value change.
 */
using com.quarevex;

namespace com.galmetia.ui.input
{
    public class InputActionTriggers : VGObject
    {
        public const int		PRESSED	= 1;
        public const int		RELEASED	= 2;
        public const int		VALUE_CHANGED	= 3;
    }
}
