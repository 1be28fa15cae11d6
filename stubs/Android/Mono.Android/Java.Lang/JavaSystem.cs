// Stand-in for Java.Lang.JavaSystem (java.lang.System, Mono.Android): the system properties.
using System.Collections.Concurrent;

namespace Java.Lang
{
    public static partial class JavaSystem
    {
        private static readonly ConcurrentDictionary<string, string> Properties = new ConcurrentDictionary<string, string>();

        // Returns the previous value, as Java does.
        public static string SetProperty(string key, string value)
        {
            Properties.TryGetValue(key, out var old);
            Properties[key] = value;
            return old;
        }
    }
}
