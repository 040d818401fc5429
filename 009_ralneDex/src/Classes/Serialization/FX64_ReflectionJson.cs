using System;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace ralneDex.Classes.Serialization
{
    /// <summary>
    /// The second form of FX64_Serialization's byte arrays, written when the binary formatter
    /// cannot take an object: a short header, then the object's public properties and fields as
    /// JSON (UTF-8). readByteArray recognises it by the header.
    /// </summary>
    internal static class FX64_ReflectionJson
    {
        private static readonly byte[] Header = Encoding.ASCII.GetBytes("FX64JSON\n");

        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals
        };

        public static bool HasHeader(byte[] source)
        {
            return source != null && source.Length >= Header.Length && source.Take(Header.Length).SequenceEqual(Header);
        }

        public static byte[] Write(object value)
        {
            byte[] json = JsonSerializer.SerializeToUtf8Bytes(value, value.GetType(), Options);
            return Header.Concat(json).ToArray();
        }

        public static T Read<T>(byte[] source)
        {
            if (!HasHeader(source)) throw new FormatException("no FX64JSON header");
            return JsonSerializer.Deserialize<T>(new ReadOnlySpan<byte>(source, Header.Length, source.Length - Header.Length), Options);
        }
    }
}
