namespace EVDAFEN
{
	using System;
	using System.Text;
	
	/// <summary>
	/// A collection of useful string utility methods.
	/// </summary>
	public static class StringUtility
	{
		private static int _digitGroupCount;
		private static char _digitGroupSeparator;

		/// <summary>
		/// Formats the specified integer by separating its digits into groups.
		/// </summary>
		/// <returns>
		/// The formatted string.
		/// </returns>
		/// <param name='pValue'>
		/// The integer to format.
		/// </param>
		public static string FormatInteger(int pValue)
		{
			return FormatInteger((long)pValue);
		}
		
		/// <summary>
		/// Formats the specified integer by separating its digits into groups.
		/// </summary>
		/// <returns>
		/// The formatted string.
		/// </returns>
		/// <param name='pValue'>
		/// The integer to format.
		/// </param>
		public static string FormatInteger(long pValue)
		{
			// Check for a zero to avoid extra work.
			if (pValue == 0) {
				// Zero returns here because the digit loop only runs while value > 0 and would
				// otherwise yield an empty string.
				return "0";
			}
			
			// Check for separator customization. These values do *not* change during a session.
			if (!_hasSeparators) {
				// The separator and group count are read once and cached for the session. The
				// delimiter text must be non-empty, since its first character is taken.
				_digitGroupSeparator = LanguageManager.Instance.GetText("num_digit_group_delimiter")[0]; // intentionally no comma. read from nouns
				
				// A bit un-intuitive, but this is to keep way large values out of the language database. Please be careful
				// *not* to use 0 for the group count.
				if (!int.TryParse(LanguageManager.Instance.GetText("num_digit_group_count"), out _digitGroupCount)) {
					// An unparsable count means digits are effectively never grouped.
					_digitGroupCount = 99999;
				} else {
					// The stored count includes the separator slot. A group of 3 becomes 4, so
					// 1234567 with ',' gives "1,234,567".
					_digitGroupCount++;
				}
				
				_hasSeparators = true;
			}
			
			// Work through each integer digit, inserting the delimiter where necessary.
			var value = System.Math.Abs(pValue);
			// Math.Abs throws OverflowException for long.MinValue. Characters fill the shared
			// static buffer from the right, and the loop also stops at its start.
			int charIndex = _formatChars.Length - 1;
			while (value > 0 && charIndex >= 0) {
				// Put the delimiter in
				if ((_formatChars.Length - charIndex) % _digitGroupCount == 0) {
					_formatChars[charIndex] = _digitGroupSeparator;
				} else {
					// Put the next digit in
					_formatChars[charIndex] = (char)('0' + (value % 10));
					value /= 10;
				}
				
				charIndex--;
			}
			
			// Finally, add the negative sign if appropriate.
			if (pValue < 0) {
				_formatChars[charIndex--] = '-';
			}
			
			// Only the written tail is returned, starting just after the last position filled.
			return new string(_formatChars, charIndex + 1, _formatChars.Length - 1 - charIndex);
		}
		
		/// <summary>
		/// The hex characters.
		/// </summary>
		private static readonly char[] _hexCharacters = new[] {
			'0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'a', 'b', 'c', 'd', 'e', 'f'
		};
		
		/// <summary>
		/// Converts a byte array to a hexadecimal string.
		/// </summary>
		/// <returns>
		/// The string.
		/// </returns>
		/// <param name='pBytes'>
		/// The bytes to convert.
		/// </param>
		public static string ToHexString(this byte[] pBytes)
		{
			StringBuilder str = new StringBuilder(pBytes.Length * 2);
			foreach (var by in pBytes) {
				// The high nibble comes first, in lowercase: a byte 0xAB gives "ab".
				str.Append(_hexCharacters[(by >> 4) & 0xf]);
				str.Append(_hexCharacters[by & 0xf]);
			}
			
			return str.ToString();
		}
		
		/// <summary>
		/// The formatting characters for FormatInteger.
		/// </summary>
		private static char[] _formatChars = new char[40];
		
		/// <summary>
		/// Whether or not the separators are initialized.
		/// </summary>
		private static bool _hasSeparators = false;
		
		/// <summary>
		/// Determines whether or not the string is alphanumeric.
		/// </summary>
		/// <returns>
		/// <c>true</c> if the string is alphanumeric; otherwise, <c>false</c>.
		/// </returns>
		/// <param name='pString'>
		/// The string to check.
		/// </param>
		public static bool IsAlphanumeric(this string pString)
		{
			// An empty string counts as alphanumeric, and IsNumeric behaves the same way. Unicode
			// letters and digits pass.
			foreach (var chr in pString) {
				if (!char.IsLetterOrDigit(chr)) {
					return false;
				}
			}
			
			return true;
		}
		
		/// <summary>
		/// Determines whether the string is numeric.
		/// </summary>
		/// <returns>
		/// <c>true</c> if the string is numeric; otherwise, <c>false</c>.
		/// </returns>
		/// <param name='pString'>
		/// The string to check.
		/// </param>
		public static bool IsNumeric(this string pString)
		{
			foreach (var chr in pString) {
				if (!char.IsDigit(chr)) {
					return false;
				}
			}
			
			return true;
		}
		
		/// <summary>
		/// Determines whether the string is a valid C# identifier.
		/// </summary>
		/// <returns>
		/// <c>true</c> if the string is a valid identifier; otherwise, <c>false</c>.
		/// </returns>
		/// <param name='pString'>
		/// The string to check.
		/// </param>
		public static bool IsValidCSharpIdentifier(this string pString)
		{
			// see http://en.csharp-online.net/CSharp_Language_Fundamentals%E2%80%94Identifiers#Identifiers:_What.27s_Legal_and_What.27s_Not
			if (string.IsNullOrEmpty(pString) || char.IsDigit(pString[0]) || !pString.Replace("_", string.Empty).IsAlphanumeric()) {
				// Fails for empty input, a leading digit, or any character that is not a letter,
				// digit or '_'.
				return false;	
			}
			
			return true;
		}
		
		/// <summary>
		/// Wraps a string at a specified width length.
		/// </summary>
		/// <returns>
		/// The wrapped string.
		/// </returns>
		/// <param name='pString'>
		/// The string to wrap.
		/// </param>
		/// <param name='pMaxCharactersPerLine'>
		/// The max characters per line to use when wrapping.
		/// </param>
		public static string WordWrap(this string pString, int pMaxCharactersPerLine)
		{
			if (string.IsNullOrEmpty(pString)) {
				return string.Empty;
			}
			
			int lineLength = pMaxCharactersPerLine;
			// Each separator character splits separately, so runs of spaces give empty words.
			// Existing line breaks are not kept.
			var split = pString.Split(new char[]{' ', '\t', '\n'});
			var str = new StringBuilder();
			// The +1 counts the trailing space. With width 10, "hello" leaves 4, so "world" (6)
			// starts a new line and leaves 5.
			foreach (var word in split) {
				// Check if the word, including space, is longer than the remaining length.
				if (word.Length + 1 > lineLength) {
					// Start a new line
					str.Append('\n');
					// A word wider than the whole line is placed on its own line unbroken.
					lineLength = pMaxCharactersPerLine - word.Length;
				} else {
					lineLength -= (word.Length + 1); // +1 for space.
				}
				
				str.Append(word).Append(" ");
			}
			
			// Trim drops the final space, and a leading newline when the first word did not fit.
			return str.ToString().Trim();
		}
	}
}
