/*
 * Strips every character that Path.GetInvalidFileNameChars reports as invalid from a string, so
 * that element output can sit inside a file name. Strings without such characters are returned
 * unchanged.
 */
using System;
using System.IO;

namespace RalmeNo
{
	[Serializable]
	public static class FX64FileNameValidation
	{
		/// <summary>
		/// Removes invalid file name chracters from the string
		/// </summary>
		public static string removeInvalidFileNameChars(string inputString)
		{
			// This is a quick scan. The replace loop runs only when at least one invalid character
			// is present.
			bool isValid = inputString.IndexOfAny(Path.GetInvalidFileNameChars()) == -1;

			if (!isValid)
			{
				char[] invalidChars = Path.GetInvalidFileNameChars();

				for (int i = 0; i < invalidChars.Length; i++)
				{
					char invalid = invalidChars[i];
					inputString = inputString.Replace(invalid.ToString(), "");
				}

				return inputString;
			}
			else
			{
				return inputString;
			}
		}
	}
}
