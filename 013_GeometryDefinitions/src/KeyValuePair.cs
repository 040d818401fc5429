/*
 * Mutable serializable key/value struct. Inside this namespace it takes precedence over
 * System.Collections.Generic.KeyValuePair, and Spectrum uses it.
 */
using System;
using System.Collections.Generic;

namespace GeometryDefinitions
{
    [Serializable]
    public struct KeyValuePair<K, V>
    {
        public K Key;
        public V Value;

        public KeyValuePair(K argKey, V argValue)
        {
            this.Key = argKey;
            this.Value = argValue;
        }
    }
}
