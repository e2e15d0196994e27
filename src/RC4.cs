/*
 * Implements the RC4 stream cipher: key scheduling builds a shuffled 256-byte permutation, then
 * each data byte is XORed with a keystream byte drawn from it. Encryption and decryption are the
 * same operation, and string overloads use UTF-16 little-endian.
 */
using System.Text;
using System.Linq;
using System.Collections.Generic;

public static class RC4
{
    public static byte[] Encrypt(string key, string data)
    {
        var encoding = Encoding.Unicode;
        return Encrypt(encoding.GetBytes(key), encoding.GetBytes(data));
    }
    
    public static string Decrypt(string key, byte[] data)
    {
        var encoding = Encoding.Unicode;
        // Decoding as UTF-16 gives readable text only for bytes produced by the string overload of
        // Encrypt.
        return encoding.GetString(Encrypt(encoding.GetBytes(key), data));
    }
    
    public static byte[] Encrypt(byte[] key, byte[] data)
    {
        return EncryptOutput(key, data).ToArray();
    }
    
    public static byte[] Decrypt(byte[] key, byte[] data)
    {
        return EncryptOutput(key, data).ToArray();
    }
    
    private static byte[] EncryptInitalize(byte[] key)
    {
        var s = Enumerable.Range(0, 256)
          .Select(i => (byte)i)
          .ToArray();
 
        for (int i = 0, j = 0; i < 256; i++)
        {
            // Key bytes repeat cyclically over the 256 steps; an empty key makes i % key.Length
            // throw DivideByZeroException.
            j = (j + key[i % key.Length] + s[i]) & 255;
 
            Swap(s, i, j);
        }
 
        return s;
    }
    
    private static IEnumerable<byte> EncryptOutput(byte[] key, IEnumerable<byte> data)
    {
        byte[] s = EncryptInitalize(key);
 
        int i = 0;
        int j = 0;
 
        // The lambda captures and advances i, j and s, so output is lazy; callers force it with
        // ToArray, running the keystream once.
        return data.Select((b) =>
        {
            i = (i + 1) & 255;
            j = (j + s[i]) & 255;
 
            Swap(s, i, j);
 
            // The keystream byte sits at index (s[i] + s[j]) mod 256.
            return (byte)(b ^ s[(s[i] + s[j]) & 255]);
        });
    }
    
    private static void Swap(byte[] s, int i, int j)
    {
        var c = s[i];
 
        s[i] = s[j];
        s[j] = c;
    }
}
