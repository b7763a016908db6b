using System;

public static class StringExtension
{
	public static bool IsNullOrEmpty(this string value)
	{
		return string.IsNullOrEmpty(value);
	}

	/// <summary>
	/// The part before the first occurrence of the text, e.g. "demoooo" with "o" gives "dem"; the
	/// string unchanged where it does not occur.
	/// </summary>
	public static string RemoveEverythingAfterFirst(this string value, string text)
	{
		int index = value.IndexOf(text, StringComparison.Ordinal);
		if(index < 0)
		{
			return value;
		}
		return value.Substring(0, index);
	}
}
