/*
 * Treats two strings as equal when either ends with an asterisk and both match once every asterisk
 * is removed; otherwise compares them exactly.
 */
using System;
using System.Collections.Generic;

namespace CalteNix
{
    class HeaderOnlyComparer : IEqualityComparer<string>
    {
        public bool Equals(string s1, string s2)
        {
            if (s1.EndsWith("*") || s2.EndsWith("*"))
            {
                // For example, "Id*" and "Id" both become "Id" and match.
                return s1.Replace("*", "").Equals(s2.Replace("*", ""));
            }
            else return s1.Equals(s2);
        }
        public int GetHashCode(string s)
        {
            // Strips asterisks so "Id*" hashes like "Id", matching how Equals pairs them.
            if (s.EndsWith("*")) return s.Replace("*", "").GetHashCode();
            else return s.GetHashCode();
        }
    }
}
