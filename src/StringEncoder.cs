/*
 * Converts byte arrays to and from strings of '0' and '1' characters, eight per byte and most
 * significant bit first. Both directions use two lookup tables filled on first call.
 */
using UnityEngine;
using System.Security;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

public class StringEncoder
{
	private static string[] byteToStringPatterns = null;
	private static Dictionary<string, byte> stringToBytePatterns;


	private static void InitPatterns()
	{
		byteToStringPatterns = new string[256];
		stringToBytePatterns = new Dictionary<string, byte>();
		for (int i = 0; i <= 0xff; i++)
		{
			var bitPattern = new char[8];
			byte shifter = 0;
			// The mask walks from 0x80 down to 0x01, so 5 becomes "00000101".
			for (byte mask = 0x80; mask != 0; mask >>= 1)
			{
				bitPattern[shifter] = ((i & mask) == 0 ? '0' : '1');
				++shifter;
			}
			byteToStringPatterns[i] = new string(bitPattern);
			stringToBytePatterns.Add(byteToStringPatterns[i], (byte)i);
		}
	}

	public static byte[] BinaryStringToByte(string binaryString)
	{
		if (byteToStringPatterns == null || stringToBytePatterns == null)
		{
			InitPatterns();
		}
		// A length not divisible by 8 returns null; an empty string gives an empty array.
		if (binaryString.Length % 8 != 0)
		{
			return null;
		}
		int list_count = binaryString.Length / 8;
		byte[] value = new byte[list_count];
		for (int i = 0; i < list_count; ++i)
		{
			string _8bit = binaryString.Substring(i * 8, 8);
			// A chunk containing any character other than '0' or '1' has no entry, so the indexer
			// throws KeyNotFoundException.
			value[i] = stringToBytePatterns[_8bit];
		}

		return value;
	}
	
	public static string ByteToBinaryString(byte[] bytes)
	{
		if (byteToStringPatterns == null || stringToBytePatterns == null)
		{
			InitPatterns();
		}
		StringBuilder builder = new StringBuilder(bytes.Length * 8);
		foreach (byte b in bytes)
		{
			builder.Append(byteToStringPatterns[b]);
		}
		return builder.ToString();
	}
}
