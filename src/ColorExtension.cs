using System.Globalization;
using UnityEngine;

/// <summary>
/// Colours from "#RRGGBBAA" hex strings.
/// </summary>
public static class ColorExtension
{
	public static Color Red = new Color(1f, 0f, 0f, 1f);

	/// <summary>
	/// Each byte over 255, e.g. "#FF000080" is red at about half alpha.
	/// </summary>
	public static Color HexToColor(string hex)
	{
		return new Color(HexByte(hex, 1), HexByte(hex, 3), HexByte(hex, 5), HexByte(hex, 7));
	}

	private static float HexByte(string hex, int index)
	{
		return byte.Parse(hex.Substring(index, 2), NumberStyles.HexNumber) / 255f;
	}
}
