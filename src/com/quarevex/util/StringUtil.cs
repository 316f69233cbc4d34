/*
 * Static string helpers in script-style form, built on .NET string methods. Most pass straight
 * through to the matching method, so parsing uses the current culture and null input throws.
 * substr and substring return an empty string instead when the start lies outside the string or
 * the length is negative.
 */
using System ;
using System.Text ;

namespace com.quarevex.util {
	public class StringUtil {
		
		public static int toInt(string str) {
			return int.Parse(str);
		}
		
		public static float toFloat(string str) {
			return float.Parse(str);
		}
		
		public static string intToString(int n) {
			return Convert.ToString(n);
		}
		
		/// <summary>
		/// Narrows to float first, so the value keeps only float precision before it is formatted.
		/// </summary>
		public static string floatToString(double n, int afterPoint = -1) {
			return floatToString((float) n, afterPoint);
		}
		
		public static string floatToString(float n, int afterPoint = -1) {
			// -1 means default formatting; any other count builds a fixed-point specifier, e.g. 2
			// gives "F2" and 3.14159 prints as "3.14" in a culture that uses a dot.
			if (afterPoint != -1) {
				string formatter = "F" + intToString(afterPoint);
				return n.ToString(formatter);
			} else {
				return n.ToString();
			}
		}
		
		/// <summary>
		/// The end index is exclusive: substring("abcdef", 1, 4) asks substr for length 3 and
		/// returns "bcd".
		/// </summary>
		public static string substring(string str, int startIndex, int endIndex) {
			return substr(str, startIndex, endIndex - startIndex);
		}
		
		public static string substr(string str, int startIndex, int length) {
			// The start must fall inside the string, so substr("abc", 3, 0) returns empty instead
			// of calling Substring.
			if (startIndex >= 0 && startIndex < str.Length && length >= 0) {
				str = str.Substring(startIndex, length);
			}
			else {
				str = string.Empty;
			}
			return str;
		}
		
		public static VGVector<string> split(string str, string delimiter) {
			VGVector<string> result = new VGVector<string>();
			// Empty pieces are kept, so "a,,b" split on "," gives three items with an empty middle
			// one.
			foreach (string str2 in str.Split(delimiter))
			{
				result.push(str2);
			}
			return result;
		}
		
		public static VGVector<int> splitToInt(string str, string delimiter) {
			VGVector<int> result = new VGVector<int>();
			foreach (string str2 in str.Split(delimiter))
			{
				// Every piece goes through int.Parse, so an empty piece, as from a trailing
				// delimiter in "1,2,", throws FormatException.
				result.push(int.Parse(str2));
			}
			return result;
		}
		
		public static int indexOf(string str, string term) {
			return str.IndexOf(term);
		}
		
		public static bool toBoolean(string str) {
			return Convert.ToBoolean(str);
		}
		
		public static bool endsWith(string fullString, string ending) {
			return fullString.EndsWith(ending);
		}
		
		public static string concat(string str1, string str2) {
			return str1 + str2;
		}
		
		public static string concatList(string str, params object[] list) {
			string result = str;
			foreach (object obj in list)
			{
				// Ints go through intToString and every other item through its own ToString; a
				// null item reaches obj.ToString() and throws.
				if (obj is int)
				{
					result = result + intToString((int) obj);
					continue;
				}
				result = result + obj.ToString();
			}
			return result;
		}
		
		/// <summary>
		/// Splits on hyphens and upper-cases the first letter of each piece: "main-menu-item"
		/// becomes "MainMenuItem". An empty piece, as from a leading or doubled hyphen, makes
		/// element[0] throw.
		/// </summary>
		public static string camalize(string input) {
			VGVector<string> list = split(input, "-");
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < list.length(); i++) {
				string element = list.get(i);
				sb.Append(char.ToUpper(element[0]));
				sb.Append(substr(element, 1, element.Length - 1));
			}
			return sb.ToString();
		}
		
		public static string toUpper(string str) {
			return str.ToUpper();
		}
		
		public static string toLower(string str) {
			return str.ToLower();
		}
		
		public static string replace(string input, string what, string withwhat) {
			return input.Replace(what, withwhat);
		}
		
		/// <summary>
		/// Same as replace, since string.Replace already replaces every occurrence.
		/// </summary>
		public static string replaceAll(string input, string what, string withwhat) {
			return input.Replace(what, withwhat);
		}
		
		public static bool contains(string str, string term) {
			return str.Contains(term);
		}
		
		/// <summary>
		/// A null s2 gives false, while a null s1 throws.
		/// </summary>
		public static bool compare(string s1, string s2) {
			return s1.CompareTo(s2) == 0;
		}
		
		/// <summary>
		/// Returns the UTF-16 code unit at i, not a full Unicode code point.
		/// </summary>
		public static int charCodeAt(string text, int i) {
			return text[i];
		}
		
		public static string trim(string str) {
			return str.Trim();
		}
		
		public static string charAt(string line, int index) {
			return line.Substring(index, 1);
		}
		
		public static int lastIndexOf(string str, string patr) {
			return str.LastIndexOf(patr);
		}
		
		/// <summary>
		/// Each upper-case letter becomes a hyphen followed by its lower-case form, and a leading
		/// hyphen is trimmed: "MainMenu" gives "-main-menu" and then "main-menu".
		/// </summary>
		public static string decamalize(string input) {
			StringBuilder sb = new StringBuilder();
			string result = "";
			for (int i = 0; i < input.Length; i++) {
				if (char.IsUpper(input[i])) {
					sb.Append('-');
					sb.Append(char.ToLower(input[i]));
				}
				else {
					sb.Append(input[i]);
				}
			}
			result = sb.ToString();
			if (result.Length > 0 && result[0] == '-') result = result.Substring(1);
			return result;
		}
		
		public static bool isEmpty(string input) {
			return String.IsNullOrEmpty(input);
		}
		
		/// <summary>
		/// Cuts at the last dot only: "a.tar.gz" gives "a.tar", and a name with no dot is returned
		/// unchanged.
		/// </summary>
		public static string removeFileExtension(string input) {
			int dotIndex = input.LastIndexOf(".");
			if (dotIndex < 0) return input;
			return input.Substring(0, dotIndex);
		}
	}
	
}
