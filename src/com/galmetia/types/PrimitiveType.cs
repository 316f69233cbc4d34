/*
 * Numeric codes for primitive value kinds, with static helpers that classify a code as a signed
 * integer, give its display name and give its size in bytes. Each helper is a plain switch over
 * the constants, so a new constant needs a case in each helper to be recognized. Unknown codes
 * fall through to the defaults of false, an empty string and zero.
 */
using com.quarevex;

namespace com.galmetia.types
{
    public class PrimitiveType : VGObject
    {
        public const int TYPE_BYTE = 1;
        public const int TYPE_UBYTE = 2;
        public const int TYPE_SHORT = 3;
        public const int TYPE_USHORT = 4;
        public const int TYPE_INT = 5;
        public const int TYPE_UINT = 6;
        public const int TYPE_LONG = 7;
        public const int TYPE_ULONG = 8;
        // can be only 32 bits and 64 bits
        public const int TYPE_FLOAT = 10;
        public const int TYPE_DOUBLE = 11;
        public const int TYPE_BOOLEAN = 20;
        public const int TYPE_STRING = 21;

		/// <summary>
		/// Only the four signed integer kinds count. Unsigned codes such as TYPE_UINT (6), and the
		/// float, boolean and string codes, all return false.
		/// </summary>
		public static bool isIntegerType(int primitiveType)
		{
		    switch (primitiveType)
		    {
		    case TYPE_BYTE:
		    case TYPE_SHORT:
		    case TYPE_INT:
		    case TYPE_LONG:
		        return true;
		    default:
		        return false;
		    }
        }
		
		public static string toString(int primitiveType)
		{
		    switch (primitiveType)
		    {
		    case TYPE_BYTE:    return "byte";
		    case TYPE_UBYTE:   return "unsigned byte";
		    case TYPE_SHORT:   return "short";
		    case TYPE_USHORT:  return "unsigned short";
		    case TYPE_INT:     return "int";
		    case TYPE_UINT:    return "unsigned int";
		    case TYPE_LONG:    return "long";
		    case TYPE_ULONG:   return "unsigned long";
		    case TYPE_FLOAT:   return "float";
		    case TYPE_DOUBLE:  return "double";
		    case TYPE_STRING:  return "string";
		    case TYPE_BOOLEAN: return "boolean";
		    // Any code without a case gives an empty string rather than an error. This includes 9,
		    // which lies in the gap before TYPE_FLOAT.
		    default: return "";
		    }
        }
        
    	/// <summary>
    	/// TYPE_STRING has no case, so it falls to the default and returns 0, the same result as an
    	/// unknown code. Callers cannot tell the two apart by the result.
    	/// </summary>
    	public static int getSizeOf(int type)
    	{		
            switch (type)
            {
                case TYPE_BYTE :
                case TYPE_UBYTE : return 1;
                
                case TYPE_SHORT :
                case TYPE_USHORT : return 2;
    	
                case TYPE_INT :
                case TYPE_UINT : return 4;
    	
                case TYPE_LONG :
                case TYPE_ULONG : return 8;
    	
                case TYPE_FLOAT : return 4;
    	
                case TYPE_DOUBLE : return 8;
    	
                case TYPE_BOOLEAN : return 1;
                
                default : return 0;
            }
        }
	}
}
