// Stands in for the MD5 helper library: hands on to System.Security.Cryptography.MD5.
using System.Security.Cryptography;
using System.Text;

public static class MD5Core
{
	public static string GetHashString(string input)
	{
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(input));
		StringBuilder hex = new StringBuilder();
		foreach (byte b in hash)
		{
			hex.Append(b.ToString("x2"));
		}
		return hex.ToString();
	}
}
