/*
 * Defines a device-independent numbering of keys and two static helpers. isEnter treats two codes
 * as the same confirm key, and toString gives a readable label. The helpers name their argument
 * universalKeyCode, which is the same name InputDeviceKey.isKey uses for what its map returns.
 * Codes run without gaps from 1 to 98, then jump to 100 and 200. Because several groups are
 * contiguous and in order, a key's position within its group can be found by subtracting the
 * group's first constant.
 */
using com.quarevex;

namespace com.galmetia.ui.input
{
	public class	Key :	VGObject
	{
    	/// <summary>
    	/// Codes start at 1, so 0 is never a key code here. 0 is also the default value of an unset
    	/// int.
    	/// </summary>
    	public const int		BACKSPACE	= 1;
    	public const int		ENTER	= 2;
    	/// <summary>
    	/// SHIFT, CTRL and ALT are single codes with no left or right variant. A device table that
    	/// has separate sides, such as MacOSKeyCode's SHIFT_LEFT and SHIFT_RIGHT, can only map both
    	/// sides onto the one code here.
    	/// </summary>
    	public const int		SHIFT	= 3;
    	public const int		CTRL	= 4;
    	public const int		ALT	= 5;
    	public const int		CAPSLOCK	= 6;
    	public const int		ESC	= 7;
    	public const int		SPACE	= 8;
    	public const int		COMMA	= 9;
    	/// <summary>
    	/// COMMAND sits among the punctuation codes rather than next to SHIFT, CTRL and ALT. A
    	/// range check over 3 to 5 therefore does not include it.
    	/// </summary>
    	public const int		COMMAND	= 10;
    	public const int		BACKQUOTE	= 11;
    	public const int		TAB	= 12;
    	public const int		EQUAL	= 13;
    	public const int		MINUS	= 14;
    	/// <summary>
    	/// Digits take the consecutive codes 15 to 24, so for a code c in that range the digit is c
    	/// - NUMBER_0. For example, NUMBER_7 is 22, and 22 - 15 gives 7.
    	/// </summary>
    	public const int		NUMBER_0	= 15;
    	public const int		NUMBER_1	= 16;
    	public const int		NUMBER_2	= 17;
    	public const int		NUMBER_3	= 18;
    	public const int		NUMBER_4	= 19;
    	public const int		NUMBER_5	= 20;
    	public const int		NUMBER_6	= 21;
    	public const int		NUMBER_7	= 22;
    	public const int		NUMBER_8	= 23;
    	public const int		NUMBER_9	= 24;
    	/// <summary>
    	/// Punctuation is split: COMMA (9), EQUAL (13) and MINUS (14) lie before the digits, and
    	/// PERIOD to SLASH take 25 to 31. A range from PERIOD to SLASH covers only part of the
    	/// punctuation.
    	/// </summary>
    	public const int		PERIOD	= 25;
    	public const int		LEFTBRACKET	= 26;
    	public const int		BACKSLASH	= 27;
    	public const int		RIGHTBRACKET	= 28;
    	public const int		QUOTE	= 29;
    	public const int		SEMICOLON	= 30;
    	public const int		SLASH	= 31;
    	
    	/// <summary>
    	/// Navigation keys take 32 to 39. PAUSE and SCROLL_LOCK have no counterpart in
    	/// MacOSKeyCode.
    	/// </summary>
    	public const int		PAGE_UP	= 32;
    	public const int		PAGE_DOWN	= 33;
    	public const int		END	= 34;
    	public const int		HOME	= 35;
    	public const int		INS	= 36;
    	public const int		DELETE	= 37;
    	public const int		PAUSE	= 38;
    	public const int		SCROLL_LOCK	= 39;

    	/// <summary>
    	/// Letters run A to Z in alphabetical order over 40 to 65, so c - A gives a zero-based
    	/// letter index. For example, M is 52, and 52 - 40 gives 12.
    	/// </summary>
    	public const int		A	= 40;
    	public const int		B	= 41;
    	public const int		C	= 42;
    	public const int		D	= 43;
    	public const int		E	= 44;
    	public const int		F	= 45;
    	public const int		G	= 46;
    	public const int		H	= 47;
    	public const int		I	= 48;
    	public const int		J	= 49;
    	public const int		K	= 50;
    	public const int		L	= 51;
    	public const int		M	= 52;
    	public const int		N	= 53;
    	public const int		O	= 54;
    	public const int		P	= 55;
    	public const int		Q	= 56;
    	public const int		R	= 57;
    	public const int		S	= 58;
    	public const int		T	= 59;
    	public const int		U	= 60;
    	public const int		V	= 61;
    	public const int		W	= 62;
    	public const int		X	= 63;
    	public const int		Y	= 64;
    	public const int		Z	= 65;

    	/// <summary>
    	/// Arrows are ordered left, up, right, down, so c - LEFT gives 0 to 3 going clockwise from
    	/// left. MacOSKeyCode orders its arrows differently.
    	/// </summary>
    	public const int		LEFT	= 66;
    	public const int		UP	= 67;
    	public const int		RIGHT	= 68;
    	public const int		DOWN	= 69;

    	/// <summary>
    	/// F1 to F12 take 70 to 81, so the key number is c - F1 + 1. For example, F5 is 74, and 74
    	/// - 70 + 1 gives 5.
    	/// </summary>
    	public const int		F1	= 70;
    	public const int		F2	= 71;
    	public const int		F3	= 72;
    	public const int		F4	= 73;
    	public const int		F5	= 74;
    	public const int		F6	= 75;
    	public const int		F7	= 76;
    	public const int		F8	= 77;
    	public const int		F9	= 78;
    	public const int		F10	= 79;
    	public const int		F11	= 80;
    	public const int		F12	= 81;
    	
    	/// <summary>
    	/// Keypad digits are 82 to 91, distinct from NUMBER_0 to NUMBER_9, so a binding on NUMBER_1
    	/// never matches KEYPAD_NUMBER_1. The digit is c - KEYPAD_NUMBER_0.
    	/// </summary>
    	public const int		KEYPAD_NUMBER_0	= 82;
    	public const int		KEYPAD_NUMBER_1	= 83;
    	public const int		KEYPAD_NUMBER_2	= 84;
    	public const int		KEYPAD_NUMBER_3	= 85;
    	public const int		KEYPAD_NUMBER_4	= 86;
    	public const int		KEYPAD_NUMBER_5	= 87;
    	public const int		KEYPAD_NUMBER_6	= 88;
    	public const int		KEYPAD_NUMBER_7	= 89;
    	public const int		KEYPAD_NUMBER_8	= 90;
    	public const int		KEYPAD_NUMBER_9	= 91;
    	public const int		KEYPAD_STAR	= 92;
    	public const int		KEYPAD_PLUS	= 93;
    	public const int		KEYPAD_MINUS	= 94;
    	public const int		KEYPAD_DOT	= 95;
    	public const int		KEYPAD_SLASH	= 96;
    	public const int		KEYPAD_NUM_LOCK	= 97;

    	/// <summary>
    	/// CARRIAGE_RETURN is a separate code from ENTER, and isEnter accepts both. There is no
    	/// keypad enter constant here, unlike MacOSKeyCode's KEYPAD_ENTER.
    	/// </summary>
    	public const int		CARRIAGE_RETURN	= 98;

    	/// <summary>
    	/// Code 99 is unused. ANALOG_BACK at 100 and WHEEL at 200 stand outside the key ranges, and
    	/// neither has a case in toString, so both print as "undefined".
    	/// </summary>
    	public const int		ANALOG_BACK	= 100;

    	public const int		WHEEL	= 200;


    	/// <summary>
    	/// Returns true for ENTER (2) or CARRIAGE_RETURN (98) and false for every other code. A
    	/// check through this method matches either code, while a direct comparison with ENTER
    	/// would miss 98.
    	/// </summary>
    	public static bool isEnter(int universalKeyCode)
    	{
    	    return (universalKeyCode == ENTER ||
    	          universalKeyCode == CARRIAGE_RETURN);
    	}
    	
		/// <summary>
		/// The switch has a case for every constant from 1 to 98. Most labels repeat the constant
		/// name with underscores turned into spaces, and the arrows gain the word ARROW, so LEFT
		/// gives "LEFT ARROW".
		/// </summary>
		public static string toString(int universalKeyCode)
    	{
		    switch (universalKeyCode)
		    {
    			case BACKSPACE                       : return "BACKSPACE";                                
    			case ENTER                           : return "ENTER";                                
    			case SHIFT                           : return "SHIFT";                                
    			case CTRL                            : return "CTRL";                                
    			case ALT                             : return "ALT";                                
    			case CAPSLOCK                        : return "CAPSLOCK";                                
    			case ESC                             : return "ESC";                                
    			case SPACE                           : return "SPACE";                                
    			case COMMA                           : return "COMMA";                                
    			case COMMAND                         : return "COMMAND";                                
    			case BACKQUOTE                       : return "BACKQUOTE";                                
    			case TAB                             : return "TAB";                                
    			case EQUAL                           : return "EQUAL";                                
    			case MINUS                           : return "MINUS";                                
    			// Digit labels put a space between the word and the digit, so NUMBER_3 prints as
    			// "NUMBER 3".
    			case NUMBER_0                        : return "NUMBER 0";                                
    			case NUMBER_1                        : return "NUMBER 1";                                
    			case NUMBER_2                        : return "NUMBER 2";                                
    			case NUMBER_3                        : return "NUMBER 3";                                
    			case NUMBER_4                        : return "NUMBER 4";                                
    			case NUMBER_5                        : return "NUMBER 5";                                
    			case NUMBER_6                        : return "NUMBER 6";                                
    			case NUMBER_7                        : return "NUMBER 7";                                
    			case NUMBER_8                        : return "NUMBER 8";                                
    			case NUMBER_9                        : return "NUMBER 9";                                
    			case PERIOD                          : return "PERIOD";                                
    			case LEFTBRACKET                     : return "LEFT BRACKET";                                
    			case BACKSLASH                       : return "BACKSLASH";                                
    			case RIGHTBRACKET                    : return "RIGHT BRACKET";                                
    			case QUOTE                           : return "QUOTE";                                
    			case SEMICOLON                       : return "SEMICOLON";                                
    			case SLASH                           : return "SLASH";                                
    			case PAGE_UP                         : return "PAGE UP";                                
    			case PAGE_DOWN                       : return "PAGE DOWN";                                
    			case END                             : return "END";                                
    			case HOME                            : return "HOME";                                
    			case INS                             : return "INS";                                
    			case DELETE                          : return "DELETE";                                
    			case PAUSE                           : return "PAUSE";                                
    			case SCROLL_LOCK                     : return "SCROLL LOCK";                                
    			case A                               : return "A";                                
    			case B                               : return "B";                                
    			case C                               : return "C";                                
    			case D                               : return "D";                                
    			case E                               : return "E";                                
    			case F                               : return "F";                                
    			case G                               : return "G";                                
    			case H                               : return "H";                                
    			case I                               : return "I";                                
    			case J                               : return "J";                                
    			case K                               : return "K";                                
    			case L                               : return "L";                                
    			case M                               : return "M";                                
    			case N                               : return "N";                                
    			case O                               : return "O";                                
    			case P                               : return "P";                                
    			case Q                               : return "Q";                                
    			case R                               : return "R";                                
    			case S                               : return "S";                                
    			case T                               : return "T";                                
    			case U                               : return "U";                                
    			case V                               : return "V";                                
    			case W                               : return "W";                                
    			case X                               : return "X";                                
    			case Y                               : return "Y";                                
    			case Z                               : return "Z";                                
    			case LEFT                            : return "LEFT ARROW";                                
    			case UP                              : return "UP ARROW";                                
    			case RIGHT                           : return "RIGHT ARROW";                                
    			case DOWN                            : return "DOWN ARROW";                                
    			case F1                              : return "F1";                                
    			case F2                              : return "F2";                                
    			case F3                              : return "F3";                                
    			case F4                              : return "F4";                                
    			case F5                              : return "F5";                                
    			case F6                              : return "F6";                                
    			case F7                              : return "F7";                                
    			case F8                              : return "F8";                                
    			case F9                              : return "F9";                                
    			case F10                             : return "F10";                                
    			case F11                             : return "F11";                                
    			case F12                             : return "F12";                                
    			case KEYPAD_NUMBER_0                 : return "KEYPAD NUMBER 0";                                
    			case KEYPAD_NUMBER_1                 : return "KEYPAD NUMBER 1";                                
    			case KEYPAD_NUMBER_2                 : return "KEYPAD NUMBER 2";                                
    			case KEYPAD_NUMBER_3                 : return "KEYPAD NUMBER 3";                                
    			case KEYPAD_NUMBER_4                 : return "KEYPAD NUMBER 4";                                
    			case KEYPAD_NUMBER_5                 : return "KEYPAD NUMBER 5";                                
    			case KEYPAD_NUMBER_6                 : return "KEYPAD NUMBER 6";                                
    			case KEYPAD_NUMBER_7                 : return "KEYPAD NUMBER 7";                                
    			case KEYPAD_NUMBER_8                 : return "KEYPAD NUMBER 8";                                
    			case KEYPAD_NUMBER_9                 : return "KEYPAD NUMBER 9";                                
    			case KEYPAD_STAR                     : return "KEYPAD STAR";                                
    			case KEYPAD_PLUS                     : return "KEYPAD PLUS";                                
    			case KEYPAD_MINUS                    : return "KEYPAD MINUS";                                
    			case KEYPAD_DOT                      : return "KEYPAD DOT";                                
    			case KEYPAD_SLASH                    : return "KEYPAD SLASH";                                
    			// These two labels keep their underscores, while the other multi-word labels use
    			// spaces. Code that compares against label text must use these exact forms.
    			case KEYPAD_NUM_LOCK                 : return "KEYPAD_NUM_LOCK";                                 
    			case CARRIAGE_RETURN                 : return "CARRIAGE_RETURN";                                
		        // Any code without a case gives "undefined", including 0, 99, ANALOG_BACK and
		        // WHEEL, so the result is never null or empty.
		        default : return "undefined";
		    }
    	}		
	}
}
