// Stand-in for Android.Util.Patterns (Mono.Android): the e-mail address pattern. The stand-in has no
// Java.Util.Regex yet, so EmailAddress is a small pattern of its own with Java's
// Matcher(input).Matches() (the whole input must match).
using System.Text.RegularExpressions;

namespace Android.Util
{
    public static partial class Patterns
    {
        public static readonly Pattern EmailAddress = new Pattern(@"[A-Za-z0-9._%+-]+@[A-Za-z0-9-]+(\.[A-Za-z0-9-]+)+");

        public sealed partial class Pattern
        {
            private readonly Regex _regex;

            public Pattern(string regex)
            {
                _regex = new Regex(@"\A(?:" + regex + @")\z");
            }

            public Matcher Matcher(string input) => new Matcher(_regex, input);
        }

        public sealed partial class Matcher
        {
            private readonly Regex _regex;
            private readonly string _input;

            public Matcher(Regex regex, string input)
            {
                _regex = regex;
                _input = input;
            }

            public bool Matches() => _regex.IsMatch(_input);
        }
    }
}
