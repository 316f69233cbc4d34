/*
 * Pairs a Steam input action, given by a name string and an integer type, with a game action code
 * and a trigger code. It follows the same shape as KeyboardInputBinding but is keyed by name
 * instead of key code. The constructor sets every field, and the properties read and write them
 * unchecked, so a null name or any type value is stored as given, whether or not it is one of
 * SteamInputTypes.
 */
using com.quarevex;

namespace com.galmetia.ui.input.steam
{
    public class SteamInputBinding : VGObject
    {
        private string _steamActionName;
        private int _steamActionType;
        private int _gameActionCode;
        private int _inputActionTrigger;
        
        public SteamInputBinding(string steamActionName, int steamActionType, int gameActionCode, int inputActionTrigger)
        {
			_steamActionName = steamActionName;
			_steamActionType = steamActionType;
			_gameActionCode = gameActionCode;
			_inputActionTrigger = inputActionTrigger;
		}
		
		//============================================================
		// ACCESSORS
		//============================================================
		
		public string steamActionName
		{
			get
			{
				return _steamActionName;
			}
			
			set
			{
				_steamActionName = value;
			}			
		}
		
		public int steamActionType
		{
			get
			{
				return _steamActionType;
			}
			
			set
			{
				_steamActionType = value;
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
