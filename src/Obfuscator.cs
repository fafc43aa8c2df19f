namespace Obfuscator
{
	/// <summary>
	/// The hidden strings are not decoded: each one stands for itself, so the text comes back
	/// unchanged and the data uses the same text.
	/// </summary>
	public static class DecryptReferenceType
	{
		public static string DecryptStringFromBytesReferenceMethod(string text, bool reference)
		{
			return text;
		}
	}
}
