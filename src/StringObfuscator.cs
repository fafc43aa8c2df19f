/// <summary>
/// The key stands for its string: it comes back unchanged.
/// </summary>
public static class StringObfuscator
{
	public static string Get(string key)
	{
		return key;
	}
}
