/*
 * Encrypts and decrypts strings and byte arrays with TripleDES under a key hashed from a password,
 * and packs numbers into short fixed-width strings over a 62-character alphabet. Each of the four
 * cipher methods builds its own algorithm object with a zero IV and a key from DeriveKey, so
 * output from EncryptMessage or EncryptData comes back through DecryptMessage or DecryptData given
 * the same password. The number codecs share baseChars as their digit set, and scatterString and
 * unScatterString reorder strings of six fixed lengths as inverse permutations. DashString splits
 * results into readable blocks, and GetRandomBase64Character draws digits through one lazily
 * created shared Random.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO; // for encrypting to memory streams
using System.Globalization;

namespace GalraNo
{
    /// <summary>
    /// Methods to encrypt and decrypt the FX64 license information
    /// </summary>
    internal class FX64Encryption
    {
        
        
        /// <summary>
        /// Digit alphabet for every codec below: ten digits, then 26 lowercase, then 26 uppercase
        /// letters, so the radix is 62 and a character's digit value is its index, e.g. 'a' is 10
        /// and 'A' is 36. Changing the order or length changes the meaning of every string already
        /// encoded.
        /// </summary>
        static char[] baseChars = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();

        /// <summary>
        /// Backing field for Rng; it stays null until the first read of Rng creates the instance.
        /// </summary>
        static Random rng = null;

        #region Hashing
        /// <summary>
        /// pdb.CryptDeriveKey("RC2", "MD5", 128, ...): the MD5 hash of the password. Mono has no
        /// CryptoAPI behind CryptDeriveKey; there the same hash is computed here.
        /// </summary>
        private static byte[] DeriveKey(PasswordDeriveBytes pdb, string password)
        {
            // Both paths return 16 bytes, which TripleDES accepts as a two-part key. Only
            // NotSupportedException selects the MD5 fallback; any other exception from
            // CryptDeriveKey reaches the caller.
            try
            {
                return pdb.CryptDeriveKey("RC2", "MD5", 128, new byte[8]);
            }
            catch (NotSupportedException)
            {
                using (MD5 md5 = MD5.Create())
                {
                    return md5.ComputeHash(Encoding.UTF8.GetBytes(password));
                }
            }
        }

        /// <summary>
        /// Encrypts the UTF-8 bytes of plainMessage and returns them as Base64. With a fixed zero
        /// IV and a key that depends only on the password, the same message and password always
        /// give the same text. The default PKCS7 padding rounds the cipher bytes up past the length
        /// to a multiple of 8: a 5-byte message gives 8 bytes and 12 Base64 characters, an 8-byte
        /// message gives 16 bytes and 24 characters. An empty message returns an empty string; a
        /// null one passes the check and throws at plainMessage.Length.
        /// </summary>
        internal static string EncryptMessage(string plainMessage, string password)
        {
            if (plainMessage != "")
            {
                TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
                // Init Vector of 8 0's (for CBC)
                des.IV = new byte[8];

                // Cipher Block Chaining
                PasswordDeriveBytes pdb = new PasswordDeriveBytes(password, new byte[0]);
                des.Key = DeriveKey(pdb, password);

                // The capacity is only a starting size; the stream grows to hold the padded
                // output.
                MemoryStream ms = new MemoryStream((plainMessage.Length * 2));
                CryptoStream encStream = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
                byte[] plainBytes = Encoding.UTF8.GetBytes(plainMessage);
                encStream.Write(plainBytes, 0, plainBytes.Length);
                // This writes the final padded block; without it ms would be left short of its
                // last block.
                encStream.FlushFinalBlock();

                byte[] encBytes = new byte[ms.Length];
                // The write left Position at the end, so reading without rewinding would copy
                // nothing.
                ms.Position = 0;     // Rewind!!
                ms.Read(encBytes, 0, (int)ms.Length);

                // Close both streams
                encStream.Close();

                return Convert.ToBase64String(encBytes);

            }
            else
                return "";
        }


        /// <summary>
        /// Same cipher setup as EncryptMessage but on raw bytes and with no empty-input shortcut;
        /// it returns the padded cipher bytes, whose length is the next multiple of 8 above
        /// data.Length, so empty data gives 8 bytes. Output from here decrypts through DecryptData
        /// with the same password.
        /// </summary>
        internal static byte[] EncryptData(byte[] data, string password)
        {
            TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
            // Init Vector of 8 0's (for CBC)
            des.IV = new byte[8];

            // Cipher Block Chaining
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(password, new byte[0]);
            des.Key = DeriveKey(pdb, password);

            MemoryStream ms = new MemoryStream((data.Length * 2));
            CryptoStream encStream = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);

            encStream.Write(data, 0, data.Length);
            encStream.FlushFinalBlock();

            byte[] encBytes = new byte[ms.Length];
            ms.Position = 0;     // Rewind!!
            ms.Read(encBytes, 0, (int)ms.Length);

            // Close both streams
            encStream.Close();

            return encBytes;

        }


        /// <summary>
        /// Reverses EncryptMessage: Base64-decode, decrypt with the same zero IV and
        /// password-derived key, strip the padding and read the bytes as UTF-8. Null or empty input
        /// returns an empty string. Text that isn't Base64 throws FormatException from
        /// Convert.FromBase64String, and a wrong password or altered bytes normally fail the
        /// padding check and throw CryptographicException.
        /// </summary>
        internal static string DecryptMessage(string encryptedBase64, string password)
        {
            if (!String.IsNullOrEmpty(encryptedBase64))
            {
                TripleDESCryptoServiceProvider desObj = new TripleDESCryptoServiceProvider();
                // Init Vector of 8 0's (for CBC)
                desObj.IV = new byte[8];


                // Cipher Block Chaining
                PasswordDeriveBytes pdb = new PasswordDeriveBytes(password, new byte[0]);
                desObj.Key = DeriveKey(pdb, password);


                byte[] encBytes = Convert.FromBase64String(encryptedBase64);

                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, desObj.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(encBytes, 0, encBytes.Length);
                        cs.FlushFinalBlock();
                        // ToArray runs after FlushFinalBlock has written the last unpadded bytes
                        // and before the using blocks dispose the streams, so the result holds the
                        // whole plaintext.
                        return Encoding.UTF8.GetString(ms.ToArray());
                    }

                }
            }
            else
                return "";
        }

        /// <summary>
        /// Reverses EncryptData on raw bytes; unlike DecryptMessage it has no empty-input shortcut.
        /// The result is shorter than encryptedData by the 1 to 8 padding bytes removed.
        /// </summary>
        internal static byte[] DecryptData(byte[] encryptedData, string password)
        {
            TripleDESCryptoServiceProvider desObj = new TripleDESCryptoServiceProvider();
            // Init Vector of 8 0's (for CBC)
            desObj.IV = new byte[8];


            // Cipher Block Chaining
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(password, new byte[0]);
            desObj.Key = DeriveKey(pdb, password);

            MemoryStream ms = new MemoryStream(encryptedData.Length);
            CryptoStream encStream = new CryptoStream(ms, desObj.CreateDecryptor(), CryptoStreamMode.Write);
            encStream.Write(encryptedData, 0, encryptedData.Length);
            // The final block is where the padding is checked and stripped, so a wrong password
            // usually surfaces here as CryptographicException.
            encStream.FlushFinalBlock();

            byte[] encBytes = new byte[ms.Length];
            ms.Position = 0;     // Rewind!!
            ms.Read(encBytes, 0, (int)ms.Length);

            // Close both streams
            encStream.Close();

            return encBytes;
        }
        #endregion

        #region Utilities

        #region Encode ticks to base 64 strings
        /// <summary>
        /// Encodes a DateTime tick count as seven base-62 digits counted from a fixed epoch.
        /// Dividing the tick offset by 1,000,000 leaves units of 0.1 second, since a tick is 100
        /// ns, and seven digits reach 62^7, about 3.5e12 such units. Example: epoch plus 12,345,678
        /// ticks gives 12, which is baseChars[12] = 'c', so the result is "000000c". Offsets of a
        /// tenth of a second or more before the epoch give a negative remainder and throw
        /// IndexOutOfRangeException.
        /// </summary>
        internal static string TicksToString(long value)
        {
            // truncate ticks to seconds to make shorter string.  
            value = (value - new DateTime(2012, 1, 1).Ticks) / 1000000;
            int targetStringLength = 7;
            char[] output = "0000000".ToCharArray();
            int index = targetStringLength;

            // do-while writes at least one digit, so zero still yields "0000000"; places it never
            // reaches keep the '0' from the template.
            do
            {
                output[--index] = baseChars[(int)(value % baseChars.Length)];
                value = value / baseChars.Length;
            } while (value > 0);

            return new string(output);
        }

        /// <summary>
        /// Inverse of TicksToString, reading the string as base 62 from its rightmost character,
        /// which has place value 62^0. Detail below a tenth of a second dropped on encoding is not
        /// recovered: "000000c" decodes to epoch plus 12,000,000 ticks, not the 12,345,678 that
        /// produced it. Leading '0' characters add nothing, so shorter strings decode the same way.
        /// </summary>
        internal static long StringToTicks(string encodedString)
        {
            long decoded = 0;

            int index = 0;
            int maxIndex = baseChars.Length;

            for (int i = encodedString.Length - 1; i >= 0; i--)
            {
                char c = encodedString[i];
                index = 0;

                // Linear search for c; a character not in baseChars leaves index at 62 and is
                // still added at that value.
                for (; index < baseChars.Length; ++index)
                {
                    if (baseChars[index] == c)
                        break;
                }

                decoded += (long)Math.Pow(baseChars.Length, encodedString.Length - 1 - i) * index;
            }

            decoded = decoded * 1000000;
            decoded = decoded + new DateTime(2012, 1, 1).Ticks;

            return decoded;
        }
        #endregion

        #region Encode longs to base 64 strings
        /// <summary>
        /// Writes value as eight base-62 digits, most significant first, padded with '0'. Example:
        /// 100 leaves remainder 38, baseChars[38] = 'C', then 1, giving "0000001C". Eight places
        /// hold values below 62^8, about 2.18e14; a larger value needs a ninth place and the index
        /// steps below zero, and a negative value gives a negative remainder, both throwing
        /// IndexOutOfRangeException.
        /// </summary>
        internal static string LongToString(long value)
        {

            int targetStringLength = 8;
            char[] output = "00000000".ToCharArray();
            int index = targetStringLength;

            do
            {
                output[--index] = baseChars[(int)(value % baseChars.Length)];
                value = value / baseChars.Length;
            } while (value > 0);

            return new string(output);
        }

        /// <summary>
        /// Decodes text of any length with the same right-to-left place values as StringToTicks,
        /// without the scaling and epoch, so StringToLong(LongToString(v)) returns v for every v
        /// LongToString accepts.
        /// </summary>
        internal static long StringToLong(string encodedString)
        {
            long value = 0;

            int index = 0;
            int maxIndex = baseChars.Length;

            for (int i = encodedString.Length - 1; i >= 0; i--)
            {
                char c = encodedString[i];
                index = 0;

                for (; index < baseChars.Length; ++index)
                {
                    if (baseChars[index] == c)
                        break;
                }
                value += (long)Math.Pow(baseChars.Length, encodedString.Length - 1 - i) * index;
            }

            return value;
        }
        #endregion

        #region Encoding and decoding ints to base 64 strings
        /// <summary>
        /// Five-digit variant for int. 62^5 is 916,132,832, so values from there up to int.MaxValue
        /// need a sixth place and throw IndexOutOfRangeException, as do negative values. Example:
        /// 3845 is 1*62^2 + 0*62 + 1, giving "00101".
        /// </summary>
        internal static string IntToString(int value)
        {

            int targetStringLength = 5;
            char[] output = "00000".ToCharArray();
            int index = targetStringLength;

            do
            {
                output[--index] = baseChars[value % baseChars.Length];
                value = value / baseChars.Length;
            } while (value > 0);

            return new string(output);
        }

        /// <summary>
        /// Decodes with the same place values as StringToLong but accumulates in int; "00101" gives
        /// 1*3844 + 1 = 3845.
        /// </summary>
        internal static int StringToInt(string encodedString)
        {
            int value = 0;

            int index = 0;
            int maxIndex = baseChars.Length;

            for (int i = encodedString.Length - 1; i >= 0; i--)
            {
                char c = encodedString[i];
                index = 0;

                for (; index < baseChars.Length; ++index)
                {
                    if (baseChars[index] == c)
                        break;
                }
                value += (int)Math.Pow(baseChars.Length, encodedString.Length - 1 - i) * index;
            }

            return value;
        }
        #endregion

        #region Encoding and decoding hex strings to base 64

        // We always know the hex strings have 16 chars because they are long strings converted to 
        // hex by .ToString("X")
        internal static string HexStringToBase64String(string input)
        {
            // NumberStyles.HexNumber reads all 16 digits as a two's-complement bit pattern, so a
            // first digit of 8 or above yields a negative long. Twelve base-62 places reach about
            // 3.2e21, beyond long.MaxValue, so every non-negative value fits; a negative one gives
            // a negative remainder and throws IndexOutOfRangeException.
            long value = (long)Int64.Parse(input, NumberStyles.HexNumber);

            // 2^64 is about 36^12
            int targetStringLength = 12;

            char[] output = "000000000000".ToCharArray();


            int index = targetStringLength;

            do
            {
                output[--index] = baseChars[value % baseChars.Length];
                value = value / baseChars.Length;
            } while (value > 0);

            return new string(output);
        }

        /// <summary>
        /// Reverses HexStringToBase64String for non-negative values, but formats as lowercase hex
        /// without leading zeros. Example: "00FF" is 255 = 4*62 + 7, encoded as "000000000047";
        /// decoding that gives "ff", not the original text.
        /// </summary>
        internal static string Base64StringToHexString(string input)
        {
            long value = (long)0;

            int index = 0;
            int maxIndex = baseChars.Length;

            for (int i = input.Length - 1; i >= 0; i--)
            {
                char c = input[i];
                index = 0;

                for (; index < baseChars.Length; ++index)
                {
                    if (baseChars[index] == c)
                        break;
                }

                value += (long)Math.Pow(baseChars.Length, input.Length - 1 - i) * index;
            }

            return string.Format("{0:x}", value);
        }

        /// <summary>
        /// Reorders characters by a fixed permutation picked by length: 12, 15, 20, 24, 30 or 36;
        /// any other length returns string.Empty. Each table writes every result slot exactly once,
        /// and unScatterString reverses each of them. Example at length 12: input[0] lands in
        /// result[3] and input[8] in result[0].
        /// </summary>
        internal static string scatterString(string input)
        {

            if (input.Length == 12)
            {
                char[] ch = input.ToCharArray();
                char[] sResult = new char[12];

                sResult[3] = ch[0];
                sResult[7] = ch[1];
                sResult[9] = ch[2];
                sResult[2] = ch[3];
                sResult[11] = ch[4];
                sResult[1] = ch[5];
                sResult[6] = ch[6];
                sResult[10] = ch[7];
                sResult[0] = ch[8];
                sResult[4] = ch[9];
                sResult[8] = ch[10];
                sResult[5] = ch[11];

                return new string(sResult);
            }
            else if (input.Length == 15)
            {
                char[] ch = input.ToCharArray();
                char[] sResult = new char[15];

                sResult[4] = ch[0];
                sResult[9] = ch[1];
                sResult[8] = ch[2];
                sResult[13] = ch[3];
                sResult[3] = ch[4];
                sResult[5] = ch[5];
                sResult[10] = ch[6];
                sResult[2] = ch[7];
                sResult[12] = ch[8];
                sResult[14] = ch[9];
                sResult[11] = ch[10];
                sResult[7] = ch[11];
                sResult[1] = ch[12];
                sResult[6] = ch[13];
                sResult[0] = ch[14];

                return new string(sResult);
            }
            else if (input.Length == 20)
            {
                char[] ch = input.ToCharArray();
                char[] sResult = new char[20];

                sResult[19] = ch[0];
                sResult[13] = ch[1];
                sResult[8] = ch[2];
                sResult[4] = ch[3];
                sResult[14] = ch[4];
                sResult[18] = ch[5];
                sResult[3] = ch[6];
                sResult[12] = ch[7];
                sResult[7] = ch[8];
                sResult[17] = ch[9];
                sResult[2] = ch[10];
                sResult[11] = ch[11];
                sResult[6] = ch[12];
                sResult[1] = ch[13];
                sResult[16] = ch[14];
                sResult[9] = ch[15];
                sResult[5] = ch[16];
                sResult[15] = ch[17];
                sResult[0] = ch[18];
                sResult[10] = ch[19];

                return new string(sResult);
            }
            else if (input.Length == 24)
            {
                char[] ch = input.ToCharArray();
                char[] sResult = new char[24];
                sResult[14] = ch[0];
                sResult[22] = ch[1];
                sResult[9] = ch[2];
                sResult[6] = ch[3];
                sResult[1] = ch[4];
                sResult[16] = ch[5];
                sResult[15] = ch[6];
                sResult[8] = ch[7];
                sResult[10] = ch[8];
                sResult[17] = ch[9];
                sResult[20] = ch[10];
                sResult[23] = ch[11];
                sResult[5] = ch[12];
                sResult[2] = ch[13];
                sResult[21] = ch[14];
                sResult[13] = ch[15];
                sResult[7] = ch[16];
                sResult[4] = ch[17];
                sResult[19] = ch[18];
                sResult[3] = ch[19];
                sResult[0] = ch[20];
                sResult[12] = ch[21];
                sResult[18] = ch[22];
                sResult[11] = ch[23];

                return new string(sResult);
            }
            else if (input.Length == 30)
            {
                char[] ch = input.ToCharArray();
                char[] sResult = new char[30];
                sResult[0] = ch[0];
                sResult[20] = ch[1];
                sResult[1] = ch[2];
                sResult[4] = ch[3];
                sResult[2] = ch[4];
                sResult[15] = ch[5];
                sResult[29] = ch[6];
                sResult[14] = ch[7];
                sResult[5] = ch[8];
                sResult[21] = ch[9];
                sResult[6] = ch[10];
                sResult[28] = ch[11];
                sResult[16] = ch[12];
                sResult[13] = ch[13];
                sResult[22] = ch[14];
                sResult[26] = ch[15];
                sResult[25] = ch[16];
                sResult[12] = ch[17];
                sResult[23] = ch[18];
                sResult[19] = ch[19];
                sResult[7] = ch[20];
                sResult[17] = ch[21];
                sResult[27] = ch[22];
                sResult[11] = ch[23];
                sResult[3] = ch[24];
                sResult[10] = ch[25];
                sResult[9] = ch[26];
                sResult[8] = ch[27];
                sResult[24] = ch[28];
                sResult[18] = ch[29];

                return new string(sResult);
            }
            else if (input.Length == 36)
            {
                char[] ch = input.ToCharArray();
                char[] sResult = new char[36];

                sResult[32] = ch[0];
                sResult[15] = ch[1];
                sResult[8] = ch[2];
                sResult[21] = ch[3];
                sResult[12] = ch[4];
                sResult[9] = ch[5];
                sResult[16] = ch[6];
                sResult[10] = ch[7];
                sResult[0] = ch[8];
                sResult[1] = ch[9];
                sResult[7] = ch[10];
                sResult[23] = ch[11];
                sResult[11] = ch[12];
                sResult[14] = ch[13];
                sResult[4] = ch[14];
                sResult[18] = ch[15];
                sResult[35] = ch[16];
                sResult[26] = ch[17];
                sResult[22] = ch[18];
                sResult[13] = ch[19];
                sResult[27] = ch[20];
                sResult[17] = ch[21];
                sResult[34] = ch[22];
                sResult[2] = ch[23];
                sResult[3] = ch[24];
                sResult[19] = ch[25];
                sResult[33] = ch[26];
                sResult[5] = ch[27];
                sResult[28] = ch[28];
                sResult[30] = ch[29];
                sResult[6] = ch[30];
                sResult[20] = ch[31];
                sResult[24] = ch[32];
                sResult[31] = ch[33];
                sResult[29] = ch[34];
                sResult[25] = ch[35];
                return new string(sResult);
            }
            else return string.Empty;
        }

        /// <summary>
        /// Undoes scatterString for the same six lengths: result position k takes the character
        /// that scatterString moved out of position k, e.g. at length 12 result[0] is input[3]
        /// because scatterString sent character 0 to slot 3. The 36-character case writes its
        /// inverse as slot assignments rather than an array literal. Other lengths return
        /// string.Empty, so a length added to one method must be added to both with matching
        /// tables.
        /// </summary>
        internal static string unScatterString(string input)
        {
            if (input.Length == 12)
            {
                char[] ch = input.ToCharArray();
                return new string(new char[] { ch[3], ch[7], ch[9], ch[2], ch[11], ch[1], ch[6], ch[10], ch[0], ch[4], ch[8], ch[5] });
            }
            else if (input.Length == 15)
            {
                char[] ch = input.ToCharArray();
                return new string(new char[] { ch[4], ch[9], ch[8], ch[13], ch[3], ch[5], ch[10], ch[2], ch[12], ch[14], ch[11], ch[7], ch[1], ch[6], ch[0] });
            }
            else if (input.Length == 20)
            {
                char[] ch = input.ToCharArray();
                return new string(new char[] { ch[19], ch[13], ch[8], ch[4], ch[14], ch[18], ch[3], ch[12], ch[7], ch[17], ch[2], ch[11], ch[6], ch[1], ch[16], ch[9], ch[5], ch[15], ch[0], ch[10] });
            }
            else if (input.Length == 24)
            {
                char[] ch = input.ToCharArray();
                return new string(new char[] { ch[14], ch[22], ch[9], ch[6], ch[1], ch[16], ch[15], ch[8], ch[10], ch[17], ch[20], ch[23], ch[5], ch[2], ch[21], ch[13], ch[7], ch[4], ch[19], ch[3], ch[0], ch[12], ch[18], ch[11] });
            }
            else if (input.Length == 30)
            {
                char[] ch = input.ToCharArray();
                return new string(new char[] { ch[0], ch[20], ch[1], ch[4], ch[2], ch[15], ch[29], ch[14], ch[5], ch[21], ch[6], ch[28], ch[16], ch[13], ch[22], ch[26], ch[25], ch[12], ch[23], ch[19], ch[7], ch[17], ch[27], ch[11], ch[3], ch[10], ch[9], ch[8], ch[24], ch[18] });
            }
            else if (input.Length == 36)
            {
                char[] scattered = input.ToCharArray();

                char[] result = new char[36];

                result[8] = scattered[0];
                result[9] = scattered[1];
                result[23] = scattered[2];
                result[24] = scattered[3];
                result[14] = scattered[4];
                result[27] = scattered[5];
                result[30] = scattered[6];
                result[10] = scattered[7];
                result[2] = scattered[8];
                result[5] = scattered[9];
                result[7] = scattered[10];
                result[12] = scattered[11];
                result[4] = scattered[12];
                result[19] = scattered[13];
                result[13] = scattered[14];
                result[1] = scattered[15];
                result[6] = scattered[16];
                result[21] = scattered[17];
                result[15] = scattered[18];
                result[25] = scattered[19];
                result[31] = scattered[20];
                result[3] = scattered[21];
                result[18] = scattered[22];
                result[11] = scattered[23];
                result[32] = scattered[24];
                result[35] = scattered[25];
                result[17] = scattered[26];
                result[20] = scattered[27];
                result[28] = scattered[28];
                result[34] = scattered[29];
                result[29] = scattered[30];
                result[33] = scattered[31];
                result[0] = scattered[32];
                result[26] = scattered[33];
                result[22] = scattered[34];
                result[16] = scattered[35];
                return new string(result);
            }
            else return string.Empty;
        }

        #endregion
        
        #region Dash
        /// <summary>
        /// Split string into blocks of blockLength characters and concatenate them with a " - "
        /// </summary>
        /// <remarks>
        /// Makes it much much easier to read the serial numbers and user codes. 
        /// </remarks>
        /// <returns>returns string containing blocks separated by " - "</returns>
        internal static string DashString(string input, int blockLength)
        {
            // Walks input in steps of blockLength and puts " - " after every block except the
            // last. Example: "ABCDEFGHIJ" with 4 gives "ABCD - EFGH - IJ". An empty input returns
            // an empty string, and blockLength must be positive, since at zero i never advances.
            StringBuilder buffer = new StringBuilder();
            int trueBlockLength = blockLength;

            for (int i = 0; i < input.Length; i += blockLength)
            {
                // The >= test also treats a block ending exactly at the end as the last one, so
                // "ABCDEFGH" with 4 gives no trailing separator; the shortened length keeps
                // Substring inside the string.
                if ((i + blockLength) >= input.Length)
                {
                    trueBlockLength = input.Length - i;
                    buffer.Append(input.Substring(i, trueBlockLength));
                }
                else
                {
                    buffer.Append(input.Substring(i, trueBlockLength));
                    buffer.Append(" - ");
                }
            }

            return buffer.ToString();
        }
        #endregion

        #region Random Numbers
        /// <summary>
        /// Create a random number generator if we need to
        /// </summary>
        internal static Random Rng
        {
            get
            {
                // Created on first access and reused afterwards, so every draw through Rng comes
                // from one sequence.
                if (rng == null)
                {
                    rng = new Random();
                }

                return rng;
            }
        }

        /// <summary>
        /// Return a random character from the base 64 encoding mapping
        /// </summary>
        /// <returns></returns>
        internal static string GetRandomBase64Character()
        {
            // NextDouble returns a value in [0, 1), so the floored product runs from 0 to 61 and
            // always indexes a valid character.
            int rnd = (int)Math.Floor(Rng.NextDouble() * baseChars.Length);
            return baseChars[rnd].ToString();
        }
        #endregion

        #endregion
    }
}
