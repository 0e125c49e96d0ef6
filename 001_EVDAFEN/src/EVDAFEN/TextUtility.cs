using UnityEngine;

using EVDAFEN;

namespace EVDAFEN {
	public static class TextUtility {
		/// <summary>
		/// Formats an integer number to a string
		/// </summary>
		/// 
		/// <param name="pValue">Value to be formatted</param>
		/// 
		/// <returns>Formatted string</returns>
		public static string FormatInteger(int pValue){
			// Forwards to StringUtility.FormatInteger.
			return StringUtility.FormatInteger(pValue);
		}
	}
}
