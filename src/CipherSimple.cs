using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Symmetric encryption of the messages exchanged with the web pages: AES (CBC, PKCS7) with the
/// key bytes as given, a fresh IV in front of the cipher text, all as base64.
/// </summary>
public static class CipherSimple
{
    /// <summary>
    /// The text encrypted with the key, as base64.
    /// </summary>
    public static string encrypt(string plain, byte[] key)
    {
        using (var aes = Aes.Create())
        {
            aes.Key = key;
            byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plain), aes.IV);
            byte[] message = new byte[aes.IV.Length + cipher.Length];
            aes.IV.CopyTo(message, 0);
            cipher.CopyTo(message, aes.IV.Length);
            return Convert.ToBase64String(message);
        }
    }

    /// <summary>
    /// The text of a base64 message encrypted with the key.
    /// </summary>
    public static string decryptForBase64(string base64, byte[] key)
    {
        byte[] message = Convert.FromBase64String(base64);
        using (var aes = Aes.Create())
        {
            aes.Key = key;
            int ivLength = aes.BlockSize / 8;
            return Encoding.UTF8.GetString(aes.DecryptCbc(message.AsSpan(ivLength), message.AsSpan(0, ivLength)));
        }
    }
}
