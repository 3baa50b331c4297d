// Stands in for Mono.Android's Android.OS.Bundle: a map of values by key.
using System.Collections.Generic;

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public bool ContainsKey(string key)
        {
            return values.ContainsKey(key);
        }

        public string GetString(string key)
        {
            return values.TryGetValue(key, out object value) ? value as string : null;
        }

        public void PutString(string key, string value)
        {
            values[key] = value;
        }
    }
}
