// Stand-in for Android.Util.Log (Mono.Android): log lines go to the .NET debug output (logcat).

namespace Android.Util
{
    public sealed partial class Log : Java.Lang.Object
    {
        public static int Debug(string tag, string msg) => Write("D", tag, msg);

        public static int Info(string tag, string msg) => Write("I", tag, msg);

        public static int Error(string tag, string msg) => Write("E", tag, msg);

        public static int Error(string tag, string format, params object[] args) => Write("E", tag, string.Format(format, args));

        private static int Write(string level, string tag, string msg)
        {
            // Returns this line's length in characters, not Android's logged byte count.
            var line = level + "/" + tag + ": " + msg;
            System.Diagnostics.Debug.WriteLine(line);
            return line.Length;
        }
    }
}
