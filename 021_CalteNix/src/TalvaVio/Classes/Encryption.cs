using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace TalvaVio.Classes
{
    class Encryption
    {
        /// <summary>
        /// Both methods derive key and IV the same way from the password alone, without salt. A
        /// message only decrypts with identical settings, and the same input always gives the same
        /// output. Empty input returns "".
        /// </summary>
        internal static string EncryptMessage(string plainMessage, string password)
        {
            if (plainMessage != "")
            {
                TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();

                //Put the initialization vector into the cryptographic service provider
                des.IV = new byte[8];

                //Use the password to generate pwdhash and salt
                PasswordDeriveBytes pdb = new PasswordDeriveBytes(password, new byte[0]);

                //Create the key from the password and set it to the cryptographic service provider
                des.Key = pdb.CryptDeriveKey("RC2", "MD5", 128, new byte[8]);

                // The capacity is only a starting size; the stream grows as needed.
                MemoryStream ms = new MemoryStream(plainMessage.Length * 2);
                CryptoStream encStream = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);

                byte[] plainBytes = Encoding.UTF8.GetBytes(plainMessage);
                encStream.Write(plainBytes, 0, plainBytes.Length);
                // FlushFinalBlock writes the last padded block; reading ms before it would lose
                // the tail of the ciphertext.
                encStream.FlushFinalBlock();
                byte[] encryptedBytes = new byte[ms.Length];
                ms.Position = 0;
                ms.Read(encryptedBytes, 0, (int)ms.Length);
                encStream.Close();

                //encryptedBytes is encrypted Data
                return Convert.ToBase64String(encryptedBytes);
            }
            else
            {
                return "";
            }
                
        }

        internal static String DecryptMessage(String encryptedBase64, String password)
        {
            if (encryptedBase64 != "")
            {
                TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();

                des.IV = new byte[8];
                //Use the password to generate pwdhash and salt
                PasswordDeriveBytes pdb = new PasswordDeriveBytes(password, new byte[0]);

                //Create the key from the password and set it to the cryptographic service provider
                des.Key = pdb.CryptDeriveKey("RC2", "MD5", 128, new byte[8]);

                // Invalid Base64 throws FormatException, and a wrong password or altered data can
                // throw at FlushFinalBlock; neither is caught here.
                byte[] encryptedBytes = Convert.FromBase64String(encryptedBase64);

                //Create the stream.
                MemoryStream ms = new MemoryStream(encryptedBase64.Length);
                //Create the decoder to write to the stream.
                CryptoStream decStream = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);

                //Use the crypto stream to write the byte array to the stream.
                decStream.Write(encryptedBytes, 0, (int)(encryptedBytes.Length));
                decStream.FlushFinalBlock();
                byte[] plainBytes = new byte[ms.Length];
                ms.Position = 0;
                ms.Read(plainBytes, 0, (int)(ms.Length));
                decStream.Close();

                // UTF-8 matches the encoding used in EncryptMessage.
                string plaintext = Encoding.UTF8.GetString(plainBytes);
                return plaintext;
            }
            else
            {
                return "";
            }
        }
    }
}
