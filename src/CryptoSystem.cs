/*
 * Encrypts and decrypts save text with AES in ECB mode: strings go in as UTF-16 bytes and come out
 * as Base64, and Decryption reverses both steps. The key is the UTF-8 bytes of m_keyLocal on the
 * singleton Instance, or of the caller's string for EncryptionWithKey. A new Aes object is built
 * for each call.
 */
using UnityEngine;
using System.Security.Cryptography;

/// <summary>
/// Cryptography system for save management via AES
/// </summary>
public class CryptoSystem : Singleton<CryptoSystem>
{
    public string m_keyLocal;

    private static Aes CreateAes()
    {
        Aes aes = new AesCryptoServiceProvider();
        aes.KeySize = 256;
        aes.Mode = CipherMode.ECB;
        // Assigning Key resets the key size to the array length, so the UTF-8 key must be 16, 24
        // or 32 bytes or the assignment throws.
        aes.Key = System.Text.Encoding.UTF8.GetBytes(KeyLocal);

        return aes;
    }

    private static Aes CreateAesWithKey(string p_key)
    {
        Aes aes = new AesCryptoServiceProvider();
        aes.KeySize = 256;
        aes.Mode = CipherMode.ECB;
        aes.Key = System.Text.Encoding.UTF8.GetBytes(p_key);

        return aes;
    }

    public static string Encryption(string p_text)
    {
        byte[] input = System.Text.Encoding.Unicode.GetBytes(p_text);
        return System.Convert.ToBase64String(EncryptionBytes(input));
    }

    public static byte[] EncryptionBytes(byte[] p_input)
    {
        Aes aes = CreateAes();
        var encryptor = aes.CreateEncryptor();
        // With the default PKCS7 padding, the output is the input rounded up to the next 16-byte
        // block, for example 10 bytes become 16 and 16 bytes become 32.
        return encryptor.TransformFinalBlock(p_input, 0, p_input.Length);
    }

    public static string EncryptionWithKey(string p_text, string p_key)
    {
        byte[] input = System.Text.Encoding.Unicode.GetBytes(p_text);
        Aes aes = CreateAesWithKey(p_key);
        var encryptor = aes.CreateEncryptor();
        return System.Convert.ToBase64String(encryptor.TransformFinalBlock(input, 0, input.Length));
    }

    public static string Decryption(string cypherText)
    {
        byte[] input = System.Convert.FromBase64String(cypherText);
        return System.Text.Encoding.Unicode.GetString(DecryptionBytes(input));
    }

    public static byte[] DecryptionBytes(byte[] p_input)
    {
        Aes aes = CreateAes();
        var decryptor = aes.CreateDecryptor();
        return decryptor.TransformFinalBlock(p_input, 0, p_input.Length);
    }

    public static string KeyLocal
    {
        get { return Instance.m_keyLocal; }
    }
}
