/*
 * Encrypts strings to bytes and decrypts them back with RC4 under one fixed instance key.
 */
using UnityEngine;

public class RC4StringEncoder
{
    string m_Key = "RC4_KEY_PLACEHOLDER";

    public byte[] EncryptString(string str)
    {
        return RC4.Encrypt(m_Key, str);
    }

    public string DecryptString(byte[] data)
    {
        return RC4.Decrypt(m_Key, data);
    }
}
