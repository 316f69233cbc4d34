/*
 * Pairs one key code with a game action code and an integer trigger. All three are plain ints set
 * by the constructor and freely changed through the properties. Nothing checks that key is a Key
 * constant or that inputActionTrigger is one of the InputActionTriggers values.
 */
using com.quarevex;

namespace com.galmetia.ui.input
{
    public class KeyboardInputBinding : VGObject
    {
        private int _key;
        private int _gameActionCode;
        private int _inputActionTrigger;
        
        public KeyboardInputBinding(int key, int gameActionCode, int inputActionTrigger)
        {
			_key = key;
			_gameActionCode = gameActionCode;
			_inputActionTrigger = inputActionTrigger;
		}
		
		//============================================================
		// ACCESSORS
		//============================================================
		
		public int key
		{
			get
			{
				return _key;
			}
			
			set
			{
				_key = value;
			}			
		}
		
		public int gameActionCode
		{
			get
			{
				return _gameActionCode;
			}
			
			set
			{
				_gameActionCode = value;
			}			
		}
		
		public int inputActionTrigger
		{
			get
			{
				return _inputActionTrigger;
			}
			
			set
			{
				_inputActionTrigger = value;
			}			
		}

    }
}
