// Stand-in for Android.OS.Bundle (Mono.Android), the member the Facebook Graph request stand-in
// reads: GetString.
namespace Android.OS
{
    public sealed partial class Bundle
    {
        public string GetString(string key) => _values.TryGetValue(key, out object value) ? value as string : null;
    }
}
