/*
 * Gives names to raw device key codes, using the same names as Key where the same key exists, plus
 * a toString that labels a code. These numbers do not follow the order of their names, so no range
 * arithmetic works: letters, digits and function keys must each be matched by name. Shift, control
 * and alt have separate left and right codes, and there is a keypad enter that Key lacks. Several
 * values coincide with unrelated Key codes, so the two sets must not be mixed.
 */
using com.quarevex;

namespace com.galmetia.ui.input
{
	public class	MacOSKeyCode :	VGObject
	{
    	/// <summary>
    	/// These are raw device codes, not Key's universal codes. ENTER here is 36 while Key.ENTER
    	/// is 2, so values from the two classes must never be compared directly.
    	/// </summary>
    	public const int		BACKSPACE	= 51;
    	public const int		ENTER	= 36;
    	/// <summary>
    	/// Each modifier has a left and a right code, such as SHIFT_LEFT 56 and SHIFT_RIGHT 60. Key
    	/// has only one SHIFT, so both sides can only map onto that single code.
    	/// </summary>
    	public const int		SHIFT_LEFT	= 56;
    	public const int		SHIFT_RIGHT	= 60;
    	public const int		CTRL_LEFT	= 59;
    	public const int		CTRL_RIGHT	= 62;
    	public const int		ALT_LEFT	= 58;
    	public const int		ALT_RIGHT	= 61;
    	public const int		CAPSLOCK	= 57;
    	public const int		ESC	= 53;
    	public const int		SPACE	= 49;
    	public const int		COMMA	= 43;
    	public const int		COMMAND	= 55;
    	public const int		BACKQUOTE	= 50;
    	public const int		TAB	= 48;
    	public const int		EQUAL	= 24;
    	public const int		MINUS	= 27;
    	/// <summary>
    	/// Digit codes are not in numeric order. NUMBER_0 is 29, NUMBER_1 to NUMBER_4 are 18 to 21,
    	/// NUMBER_5 is 23 and NUMBER_6 is 22. So c - NUMBER_0 gives no digit, and each digit must
    	/// be matched by its constant.
    	/// </summary>
    	public const int		NUMBER_0	= 29;
    	public const int		NUMBER_1	= 18;
    	public const int		NUMBER_2	= 19;
    	public const int		NUMBER_3	= 20;
    	public const int		NUMBER_4	= 21;
    	public const int		NUMBER_5	= 23;
    	public const int		NUMBER_6	= 22;
    	public const int		NUMBER_7	= 26;
    	public const int		NUMBER_8	= 28;
    	public const int		NUMBER_9	= 25;
    	public const int		PERIOD	= 47;
    	public const int		LEFTBRACKET	= 33;
    	public const int		BACKSLASH	= 42;
    	public const int		RIGHTBRACKET	= 30;
    	public const int		QUOTE	= 39;
    	public const int		SEMICOLON	= 41;
    	public const int		SLASH	= 44;
    	
    	/// <summary>
    	/// Navigation codes 114 to 121 share their span with function keys: F4 is 118, between INS
    	/// at 114 and END at 119. There are no PAUSE or SCROLL_LOCK entries as there are in Key.
    	/// </summary>
    	public const int		PAGE_UP	= 116;
    	public const int		PAGE_DOWN	= 121;
    	public const int		END	= 119;
    	public const int		HOME	= 115;
    	public const int		INS	= 114;
    	public const int		DELETE	= 117;

    	/// <summary>
    	/// Letters are not alphabetical: A is 0, S is 1, D is 2 and F is 3. Because A's code is 0,
    	/// a zeroed or default int looked up here reads as A, and toString(0) returns "A".
    	/// </summary>
    	public const int		A	= 0;
    	public const int		B	= 11;
    	public const int		C	= 8;
    	public const int		D	= 2;
    	public const int		E	= 14;
    	public const int		F	= 3;
    	public const int		G	= 5;
    	public const int		H	= 4;
    	public const int		I	= 34;
    	public const int		J	= 38;
    	public const int		K	= 40;
    	public const int		L	= 37;
    	public const int		M	= 46;
    	public const int		N	= 45;
    	public const int		O	= 31;
    	public const int		P	= 35;
    	public const int		Q	= 12;
    	public const int		R	= 15;
    	public const int		S	= 1;
    	public const int		T	= 17;
    	public const int		U	= 32;
    	public const int		V	= 9;
    	public const int		W	= 13;
    	public const int		X	= 7;
    	public const int		Y	= 16;
    	public const int		Z	= 6;

    	/// <summary>
    	/// Arrows run 123 to 126 in the order left, right, down, up, unlike Key's left, up, right,
    	/// down. Offsets from LEFT therefore differ between the two classes: UP is LEFT + 3 here
    	/// but LEFT + 1 in Key.
    	/// </summary>
    	public const int		LEFT	= 123;
    	public const int		UP	= 126;
    	public const int		RIGHT	= 124;
    	public const int		DOWN	= 125;

    	/// <summary>
    	/// Function keys are scattered over 96 to 122 in no ascending order; for example, F1 is
    	/// 122, F5 is 96 and F8 is 100. They cannot be derived from F1 by an offset.
    	/// </summary>
    	public const int		F1	= 122;
    	public const int		F2	= 120;
    	public const int		F3	= 99;
    	public const int		F4	= 118;
    	public const int		F5	= 96;
    	public const int		F6	= 97;
    	public const int		F7	= 98;
    	public const int		F8	= 100;
    	public const int		F9	= 101;
    	public const int		F10	= 109;
    	public const int		F11	= 103;
    	public const int		F12	= 111;
    	
    	/// <summary>
    	/// Keypad digits 0 to 7 are consecutive at 82 to 89, but KEYPAD_NUMBER_8 skips 90 and is
    	/// 91, and KEYPAD_NUMBER_9 is 92. An offset from KEYPAD_NUMBER_0 is right only up to 7: for
    	/// 8 it gives 91 - 82 = 9. Codes 82 to 89 also equal Key's values for the same keys, so
    	/// mixing up the two sets goes unnoticed there, but device 91 is Key's KEYPAD_NUMBER_9.
    	/// </summary>
    	public const int		KEYPAD_NUMBER_0	= 82;
    	public const int		KEYPAD_NUMBER_1	= 83;
    	public const int		KEYPAD_NUMBER_2	= 84;
    	public const int		KEYPAD_NUMBER_3	= 85;
    	public const int		KEYPAD_NUMBER_4	= 86;
    	public const int		KEYPAD_NUMBER_5	= 87;
    	public const int		KEYPAD_NUMBER_6	= 88;
    	public const int		KEYPAD_NUMBER_7	= 89;
    	public const int		KEYPAD_NUMBER_8	= 91;
    	public const int		KEYPAD_NUMBER_9	= 92;
    	/// <summary>
    	/// The keypad operators sit below the keypad digits, at 65 to 78. KEYPAD_DOT at 65 equals
    	/// Key.Z, and KEYPAD_STAR at 67 equals Key.UP.
    	/// </summary>
    	public const int		KEYPAD_STAR	= 67;
    	public const int		KEYPAD_PLUS	= 69;
    	public const int		KEYPAD_MINUS	= 78;
    	public const int		KEYPAD_DOT	= 65;
    	public const int		KEYPAD_SLASH	= 75;
    	public const int		KEYPAD_NUM_LOCK	= 71;
    	/// <summary>
    	/// KEYPAD_ENTER (76) has no counterpart in Key, which has only ENTER and CARRIAGE_RETURN.
    	/// </summary>
    	public const int		KEYPAD_ENTER	= 76;
    	
		/// <summary>
		/// Every constant in this class has a case here. Because C# rejects duplicate case labels,
		/// the fact that this switch compiles also shows that no two constants share a value.
		/// Modifier labels keep their side after an underscore, as in "SHIFT_LEFT", while other
		/// labels mostly match Key.toString.
		/// </summary>
		public static string toString(int keyCode)
    	{
		    switch (keyCode)
		    {
    			case BACKSPACE                       : return "BACKSPACE";                                
    			case ENTER                           : return "ENTER";                                
    			case SHIFT_LEFT                      : return "SHIFT_LEFT";                                
    			case SHIFT_RIGHT                     : return "SHIFT_RIGHT";                                
    			case CTRL_LEFT                       : return "CTRL_LEFT";                                
    			case CTRL_RIGHT                      : return "CTRL_RIGHT";                                
    			case ALT_LEFT                        : return "ALT_LEFT";                                
    			case ALT_RIGHT                       : return "ALT_RIGHT";                                
    			case CAPSLOCK                        : return "CAPSLOCK";                                
    			case ESC                             : return "ESC";                                
    			case SPACE                           : return "SPACE";                                
    			case COMMA                           : return "COMMA";                                
    			case COMMAND                         : return "COMMAND";                                
    			case BACKQUOTE                       : return "BACKQUOTE";                                
    			case TAB                             : return "TAB";                                
    			case EQUAL                           : return "EQUAL";                                
    			case MINUS                           : return "MINUS";                                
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
    			case KEYPAD_NUM_LOCK                 : return "KEYPAD_NUM_LOCK";                                 
    			// This label keeps its underscore, like KEYPAD_NUM_LOCK above, while the other
    			// keypad labels use spaces.
    			case KEYPAD_ENTER                    : return "KEYPAD_ENTER";                                
		        // Codes not in the table, such as 10 or 127, return "undefined". A Key code passed
		        // here by mistake may still get a label: Key.ENTER (2) prints "D".
		        default : return "undefined";
		    }
    	}		
	}
}
