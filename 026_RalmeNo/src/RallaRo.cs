/*
 * Turns a string into Base64 TripleDES ciphertext and back, using a key derived from a password.
 * Both methods set up the provider identically, so text round-trips only with the same password
 * and only while the two setups stay in step. Empty input returns an empty string without touching
 * the cipher.
 */
using System.Security.Cryptography;
using System.Text;
using System;

namespace RalmeNo
{
    public static class RallaRo
    {
        static RallaRo()
        {

        }

        public static string EncryptMessage(string plainMessage, string password)
        {
            if (plainMessage != "")
            {
                TripleDESCryptoServiceProvider desProvider = new TripleDESCryptoServiceProvider();
                desProvider.IV = new byte[8];

                PasswordDeriveBytes passwordDeriveBytes = new PasswordDeriveBytes(password, new byte[0]);
                // Changing any argument of this key derivation changes every key, which leaves
                // existing ciphertext unreadable unless DecryptMessage changes the same way.
                desProvider.Key = passwordDeriveBytes.CryptDeriveKey("RC2", "MD5", 128, new byte[8]);
                System.IO.MemoryStream msEncrypt = new System.IO.MemoryStream(plainMessage.Length * 2);
                CryptoStream encStream = new CryptoStream(msEncrypt, desProvider.CreateEncryptor(), CryptoStreamMode.Write);
                byte[] plainBytes = System.Text.Encoding.UTF8.GetBytes(plainMessage);

                encStream.Write(plainBytes, 0, plainBytes.Length);
                // FlushFinalBlock writes the padded last block, and the stream is read only after
                // it so the output is complete.
                encStream.FlushFinalBlock();

                byte[] encryptBytes = new byte[msEncrypt.Length];
                msEncrypt.Position = 0;
                msEncrypt.Read(encryptBytes, 0, (int)msEncrypt.Length);

                encStream.Close();
                return Convert.ToBase64String(encryptBytes);
            }
            else
                return "";
        }

        public static string DecryptMessage(string encryptedBase64, string password)
        {
            if (encryptedBase64 != "")
            {
                TripleDESCryptoServiceProvider desProvider = new TripleDESCryptoServiceProvider();

                desProvider.IV = new byte[8];

                PasswordDeriveBytes passwordDeriveBytes = new PasswordDeriveBytes(password, new byte[0]);
                desProvider.Key = passwordDeriveBytes.CryptDeriveKey("RC2", "MD5", 128, new byte[8]);

                // Invalid Base64 throws here; a wrong password usually fails the padding check in
                // FlushFinalBlock with a CryptographicException.
                byte[] encryptedBytes = Convert.FromBase64String(encryptedBase64);

                System.IO.MemoryStream msDecrypt = new System.IO.MemoryStream(encryptedBase64.Length);
                CryptoStream decStream = new CryptoStream(msDecrypt, desProvider.CreateDecryptor(), CryptoStreamMode.Write);
                decStream.Write(encryptedBytes, 0, encryptedBytes.Length);

                decStream.FlushFinalBlock();

                byte[] plainBytes = new byte[msDecrypt.Length];
                msDecrypt.Position = 0;
                msDecrypt.Read(plainBytes, 0, (int)msDecrypt.Length);

                decStream.Close();
                // UTF-8 mirrors the encoding used in EncryptMessage.
                return Encoding.UTF8.GetString(plainBytes);
            }
            else
                return "";
        }
    }
}
