/*
 * Adds a string extension method that decodes JSON text into a JValue tree.
 */
namespace EVDAFEN.JSON
{
	public static class Extensions
	{
		public static JValue DecodeJSON(this string pString)
		{
			return JValue.Decode(pString);
		}
	}
}
