/*
 * Static helpers that turn values into short text codes and back. They cover Triple DES encryption
 * of strings and byte arrays under a password-derived key, base-62 encoding of tick counts, ints
 * and hex numbers into fixed-width strings, fixed character permutations for 12-, 36- and
 * 24-character strings, and grouping text with dashes. Each encoder except DashString has a
 * matching decoder, and a round trip works only when both sides use the same password, width or
 * table.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace RallaRo
{
    class RallaRo
    {

        /// <summary>
        /// The 62-symbol digit alphabet shared by every base-62 method here. Digits map to 0-9,
        /// lowercase letters to 10-35 and uppercase letters to 36-61, so a symbol's index is its
        /// digit value.
        /// </summary>
        static char[] baseChars;

        static RallaRo()
        {
            baseChars = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();
        }

        /// <summary>
        /// Returns "" for an empty message. Otherwise the UTF-8 bytes are encrypted and then Base64
        /// encoded. Padding rounds the ciphertext up to the next multiple of 8 bytes: "abc" (3
        /// bytes) gives 8 bytes, or 12 Base64 characters, and an 8-byte message gives 16 bytes.
        /// </summary>
        internal static string EncryptMessage(string plainMessage, string password)
        {
            if (plainMessage != "")
            {
                TripleDESCryptoServiceProvider TDES = new TripleDESCryptoServiceProvider();
                TDES.IV = new byte[8];

                // The key and IV are built the same way in all four crypto methods, so a given
                // password always yields the same key. A change here must be copied to the others,
                // or earlier output will no longer decrypt.
                PasswordDeriveBytes PDB = new PasswordDeriveBytes(password, new byte[0]);
                // With a 128-bit length, CryptDeriveKey returns 16 bytes, which Triple DES accepts
                // as a two-key key.
                TDES.Key = PDB.CryptDeriveKey("RC2", "MD5", 128, new byte[8]);

                MemoryStream MS = new MemoryStream(plainMessage.Length * 2);
                CryptoStream encStream = new CryptoStream(MS, TDES.CreateEncryptor(), CryptoStreamMode.Write);

                byte[] plainBytes = System.Text.Encoding.UTF8.GetBytes(plainMessage);
                encStream.Write(plainBytes, 0, plainBytes.Length);
                // FlushFinalBlock writes the padded last block; without it the final partial block
                // would never reach MS.
                encStream.FlushFinalBlock();

                // The bytes are copied out before encStream.Close, because closing the
                // CryptoStream also closes MS.
                byte[] encryptedBytes = new byte[MS.Length];
                MS.Position = 0;
                MS.Read(encryptedBytes, 0, (int)MS.Length);
                encStream.Close();

                return Convert.ToBase64String(encryptedBytes);
            }
            return "";
        }


        /// <summary>
        /// Same steps as EncryptMessage, applied to raw bytes and with no empty check, so an empty
        /// array still yields one 8-byte padding block.
        /// </summary>
        internal static byte[] EncryptData(byte[] data, string password)
        {
            TripleDESCryptoServiceProvider TDES = new TripleDESCryptoServiceProvider();
            TDES.IV = new byte[8];

            PasswordDeriveBytes PDB = new PasswordDeriveBytes(password, new byte[0]);
            TDES.Key = PDB.CryptDeriveKey("RC2", "MD5", 128, new byte[8]);

            MemoryStream MS = new MemoryStream(data.Length * 2);
            CryptoStream encStream = new CryptoStream(MS, TDES.CreateEncryptor(), CryptoStreamMode.Write);

            encStream.Write(data, 0, data.Length);
            encStream.FlushFinalBlock();

            byte[] encryptedBytes = new byte[MS.Length];
            MS.Position = 0;
            MS.Read(encryptedBytes, 0, (int)MS.Length);
            encStream.Close();

            return encryptedBytes;
        }

        /// <summary>
        /// Reverses EncryptMessage and returns "" for empty input. Text that is not Base64 throws
        /// FormatException, and padding that does not check out makes FlushFinalBlock throw
        /// CryptographicException.
        /// </summary>
        internal static string DecryptMessage(string encryptedBase64, string password)
        {
            if (encryptedBase64 != "")
            {
                TripleDESCryptoServiceProvider TDES = new TripleDESCryptoServiceProvider();
                TDES.IV = new byte[8];

                PasswordDeriveBytes PDB = new PasswordDeriveBytes(password, new byte[0]);
                TDES.Key = PDB.CryptDeriveKey("RC2", "MD5", 128, new byte[8]);

                byte[] encBytes = Convert.FromBase64String(encryptedBase64);

                MemoryStream MS = new MemoryStream(encryptedBase64.Length);
                CryptoStream decStream = new CryptoStream(MS, TDES.CreateDecryptor(), CryptoStreamMode.Write);

                decStream.Write(encBytes, 0, (int)encBytes.Length);
                // When decrypting, FlushFinalBlock also strips the padding, so MS.Length is the
                // original plaintext length.
                decStream.FlushFinalBlock();

                byte[] decBytes = new byte[MS.Length];
                MS.Position = 0;
                MS.Read(decBytes, 0, (int)MS.Length);
                decStream.Close();

                return System.Text.Encoding.UTF8.GetString(decBytes);
            }
            return "";
        }

        /// <summary>
        /// Byte-array counterpart of DecryptMessage; it restores data from EncryptData only when
        /// given the same password.
        /// </summary>
        internal static byte[] DecryptData(byte[] encryptedData, string password)
        {
            TripleDESCryptoServiceProvider TDES = new TripleDESCryptoServiceProvider();
            TDES.IV = new byte[8];

            PasswordDeriveBytes PDB = new PasswordDeriveBytes(password, new byte[0]);
            TDES.Key = PDB.CryptDeriveKey("RC2", "MD5", 128, new byte[8]);

            MemoryStream MS = new MemoryStream(encryptedData.Length);
            CryptoStream decStream = new CryptoStream(MS, TDES.CreateDecryptor(), CryptoStreamMode.Write);

            decStream.Write(encryptedData, 0, (int)encryptedData.Length);
            decStream.FlushFinalBlock();

            byte[] decBytes = new byte[MS.Length];
            MS.Position = 0;
            MS.Read(decBytes, 0, (int)MS.Length);
            decStream.Close();

            return decBytes;
        }

        /// <summary>
        /// Encodes a tick count as seven base-62 digits of 0.1-second steps since the fixed epoch,
        /// left-padded with '0'; ticks below one step are dropped. Example: epoch ticks +
        /// 62,000,000 gives 62 steps, which is remainder 0 and then quotient 1, so the result is
        /// "0000010".
        /// </summary>
        internal static string LongToString(long value)
        {
            //gets number of 100 millis since 2012
            var myLong = (value - (new DateTime(2012, 1, 1).Ticks)) / 1000000;

            var buffer = "0000000".ToCharArray();
            var i = 7;

            var targetBase = baseChars.Length;

            // The do/while writes at least one digit, so the epoch itself gives "0000000". A count
            // of 62^7 steps or more, or a time before the epoch (negative remainder), indexes
            // outside buffer or baseChars and throws IndexOutOfRangeException.
            do
            {
                buffer[--i] = baseChars[myLong % targetBase];
                myLong = myLong / targetBase;
            }
            while (myLong > 0);

            return new string(buffer);
        }

        /// <summary>
        /// Reads digits from right to left, weighting each by 62 to the power of its distance from
        /// the end, then turns the steps back into ticks: "0000010" gives 62 steps, or epoch +
        /// 62,000,000 ticks. A character not in baseChars leaves s at 62 and counts as 62.
        /// </summary>
        internal static long StringToLong(string encodedString)
        {
            long result = 0;
            long multiplier = baseChars.Length;

            for (int s = 0, i = encodedString.Length - 1; i >= 0; --i)
            {
                char c = encodedString[i];

                for (s = 0; s < baseChars.Length; s++)
                    if (baseChars[s] == c) break;

                result += (long)Math.Pow(baseChars.Length, encodedString.Length - 1 - i) * s;
            }

            result = result * 1000000;
            result = result + (new DateTime(2012, 1, 1).Ticks);

            return result;
        }

        /// <summary>
        /// Five-digit form of the same encoding, for non-negative ints below 62^5 (916,132,832).
        /// Example: 100 = 1×62 + 38, and index 38 is 'C', so the result is "0001C". Larger or
        /// negative values throw IndexOutOfRangeException.
        /// </summary>
        internal static string IntToString(int value)
        {
            var buffer = "00000".ToCharArray();
            var i = 5;

            var targetBase = baseChars.Length;

            do
            {
                buffer[--i] = baseChars[value % targetBase];
                value = value / targetBase;
            }
            while (value > 0);

            return new string(buffer);
        }

        /// <summary>
        /// Inverse of IntToString, with the same digit rules as StringToLong; "0001C" returns 100.
        /// </summary>
        internal static int StringToInt(string encodedString)
        {
            int result = 0;
            long multiplier = baseChars.Length;

            for (int s = 0, i = encodedString.Length - 1; i >= 0; --i)
            {
                char c = encodedString[i];

                for (s = 0; s < baseChars.Length; s++)
                    if (baseChars[s] == c) break;

                result += (int)Math.Pow(baseChars.Length, encodedString.Length - 1 - i) * s;
            }

            return result;
        }


        /// <summary>
        /// Parses hex text and writes it as twelve base-62 digits, the width scatterString expects.
        /// 62^12 exceeds long.MaxValue, so every non-negative long fits: "ff" is 255 = 4×62 + 7,
        /// giving "000000000047". Sixteen-digit hex with the top bit set parses as a negative long
        /// and throws here.
        /// </summary>
        internal static string HexStringToBase64String(string input)
        {
            long myLong = long.Parse(input, System.Globalization.NumberStyles.HexNumber);

            var buffer = "000000000000".ToCharArray();
            var i = 12;
            var targetBase = baseChars.Length;

            do
            {
                buffer[--i] = baseChars[myLong % targetBase];
                myLong = myLong / targetBase;
            }
            while (myLong > 0);

            return new string(buffer);
        }

        /// <summary>
        /// Decodes the base-62 digits and prints the value as lowercase hex without leading zeros,
        /// so "000000000047" gives "ff", and hex input "00ff" comes back as "ff".
        /// </summary>
        internal static string Base64StringToHexString(string input)
        {
            long result = 0;
            long multiplier = baseChars.Length;

            for (int s = 0, i = input.Length - 1; i >= 0; --i)
            {
                char c = input[i];

                for (s = 0; s < baseChars.Length; s++)
                    if (baseChars[s] == c) break;

                result += (long)Math.Pow(baseChars.Length, input.Length - 1 - i) * s;
            }

            return String.Format("{0:x}", result);
        }

        /// <summary>
        /// Rearranges exactly the first 12 characters by a fixed table, and unScatterString undoes
        /// it: input index 0 goes to position 3 and is read back from there. Shorter input throws
        /// IndexOutOfRangeException, and characters past 12 are dropped.
        /// </summary>
        internal static string scatterString(string input)
        {
            char[] cArray = input.ToCharArray();
            char[] rArray = new char[12];

            rArray[3] = cArray[0];
            rArray[7] = cArray[1];
            rArray[9] = cArray[2];
            rArray[2] = cArray[3];
            rArray[11] = cArray[4];
            rArray[1] = cArray[5];
            rArray[6] = cArray[6];
            rArray[10] = cArray[7];
            rArray[0] = cArray[8];
            rArray[4] = cArray[9];
            rArray[8] = cArray[10];
            rArray[5] = cArray[11];

            return new string(rArray);
        }

        internal static string unScatterString(string input)
        {
            char[] cArray = input.ToCharArray();
            char[] rArray = new char[12];

            rArray[0] = cArray[3];
            rArray[1] = cArray[7];
            rArray[2] = cArray[9];
            rArray[3] = cArray[2];
            rArray[4] = cArray[11];
            rArray[5] = cArray[1];
            rArray[6] = cArray[6];
            rArray[7] = cArray[10];
            rArray[8] = cArray[0];
            rArray[9] = cArray[4];
            rArray[10] = cArray[8];
            rArray[11] = cArray[5];

            return new string(rArray);
        }

        /// <summary>
        /// The 36-character version, paired with unScatterRequestString; position 28 maps to
        /// itself, and input needs at least 36 characters.
        /// </summary>
        internal static string scatterRequestString(string input)
        {
            char[] cArray = input.ToCharArray();
            char[] rArray = new char[36];

            rArray[32] = cArray[0];
            rArray[15] = cArray[1];
            rArray[8] = cArray[2];
            rArray[21] = cArray[3];
            rArray[12] = cArray[4];
            rArray[9] = cArray[5];
            rArray[16] = cArray[6];
            rArray[10] = cArray[7];
            rArray[0] = cArray[8];
            rArray[1] = cArray[9];
            rArray[7] = cArray[10];
            rArray[23] = cArray[11];
            rArray[11] = cArray[12];
            rArray[14] = cArray[13];
            rArray[4] = cArray[14];
            rArray[18] = cArray[15];
            rArray[35] = cArray[16];
            rArray[26] = cArray[17];
            rArray[22] = cArray[18];
            rArray[13] = cArray[19];
            rArray[27] = cArray[20];
            rArray[17] = cArray[21];
            rArray[34] = cArray[22];
            rArray[2] = cArray[23];
            rArray[3] = cArray[24];
            rArray[19] = cArray[25];
            rArray[33] = cArray[26];
            rArray[5] = cArray[27];
            rArray[28] = cArray[28];
            rArray[30] = cArray[29];
            rArray[6] = cArray[30];
            rArray[20] = cArray[31];
            rArray[24] = cArray[32];
            rArray[31] = cArray[33];
            rArray[29] = cArray[34];
            rArray[25] = cArray[35];

            return new string(rArray);
        }

        internal static string unScatterRequestString(string input)
        {
            char[] cArray = input.ToCharArray();
            char[] rArray = new char[36];

            rArray[8] = cArray[0];
            rArray[9] = cArray[1];
            rArray[23] = cArray[2];
            rArray[24] = cArray[3];
            rArray[14] = cArray[4];
            rArray[27] = cArray[5];
            rArray[30] = cArray[6];
            rArray[10] = cArray[7];
            rArray[2] = cArray[8];
            rArray[5] = cArray[9];
            rArray[7] = cArray[10];
            rArray[12] = cArray[11];
            rArray[4] = cArray[12];
            rArray[19] = cArray[13];
            rArray[13] = cArray[14];
            rArray[1] = cArray[15];
            rArray[6] = cArray[16];
            rArray[21] = cArray[17];
            rArray[15] = cArray[18];
            rArray[25] = cArray[19];
            rArray[31] = cArray[20];
            rArray[3] = cArray[21];
            rArray[18] = cArray[22];
            rArray[11] = cArray[23];
            rArray[32] = cArray[24];
            rArray[35] = cArray[25];
            rArray[17] = cArray[26];
            rArray[20] = cArray[27];
            rArray[28] = cArray[28];
            rArray[34] = cArray[29];
            rArray[29] = cArray[30];
            rArray[33] = cArray[31];
            rArray[0] = cArray[32];
            rArray[26] = cArray[33];
            rArray[22] = cArray[34];
            rArray[16] = cArray[35];

            return new string(rArray);
        }

        /// <summary>
        /// The 24-character version, paired with unScatterActivationString. Each scatter table is
        /// the exact inverse of its partner, so editing one means editing the other.
        /// </summary>
        internal static string scatterActivationString(string input)
        {
            char[] cArray = input.ToCharArray();
            char[] rArray = new char[24];

            rArray[14] = cArray[0];
            rArray[22] = cArray[1];
            rArray[9] = cArray[2];
            rArray[6] = cArray[3];
            rArray[1] = cArray[4];
            rArray[16] = cArray[5];
            rArray[15] = cArray[6];
            rArray[8] = cArray[7];
            rArray[10] = cArray[8];
            rArray[17] = cArray[9];
            rArray[20] = cArray[10];
            rArray[23] = cArray[11];
            rArray[5] = cArray[12];
            rArray[2] = cArray[13];
            rArray[21] = cArray[14];
            rArray[13] = cArray[15];
            rArray[7] = cArray[16];
            rArray[4] = cArray[17];
            rArray[19] = cArray[18];
            rArray[3] = cArray[19];
            rArray[0] = cArray[20];
            rArray[12] = cArray[21];
            rArray[18] = cArray[22];
            rArray[11] = cArray[23];

            return new string(rArray);
        }

        internal static string unScatterActivationString(string input)
        {
            char[] cArray = input.ToCharArray();
            char[] rArray = new char[24];

            rArray[0] = cArray[14];
            rArray[1] = cArray[22];
            rArray[2] = cArray[9];
            rArray[3] = cArray[6];
            rArray[4] = cArray[1];
            rArray[5] = cArray[16];
            rArray[6] = cArray[15];
            rArray[7] = cArray[8];
            rArray[8] = cArray[10];
            rArray[9] = cArray[17];
            rArray[10] = cArray[20];
            rArray[11] = cArray[23];
            rArray[12] = cArray[5];
            rArray[13] = cArray[2];
            rArray[14] = cArray[21];
            rArray[15] = cArray[13];
            rArray[16] = cArray[7];
            rArray[17] = cArray[4];
            rArray[18] = cArray[19];
            rArray[19] = cArray[3];
            rArray[20] = cArray[0];
            rArray[21] = cArray[12];
            rArray[22] = cArray[18];
            rArray[23] = cArray[11];

            return new string(rArray);
        }


        /// <summary>
        /// Splits input into blocks of blockLength joined by " - ", with no trailing dash.
        /// "ABCDEFGH" with 3 gives "ABC - DEF - GH", because at i = 6 only two characters remain
        /// and currentLength shrinks to 2. Empty input returns "". blockLength must be positive,
        /// since 0 never advances i.
        /// </summary>
        internal static string DashString(string input, int blockLength)
        {
            StringBuilder newString = new StringBuilder();
            int currentLength = blockLength;
            for (int i = 0; i < input.Length; i += blockLength)
            {
                if (i + blockLength >= input.Length) { currentLength = input.Length - i; }

                newString.Append(input.Substring(i,currentLength));
                if (i + blockLength < input.Length) newString.Append(" - ");
            }
            
            return newString.ToString();
        }

    }
}
