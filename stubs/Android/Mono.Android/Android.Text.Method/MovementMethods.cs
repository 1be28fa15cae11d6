// Stand-in for Android.Text.Method movement methods and key listeners (Mono.Android): a text view
// keeps the one it is given; they handle no keys or touches here.
namespace Android.Text.Method
{
    public partial interface IMovementMethod
    {
    }

    public partial interface IKeyListener
    {
    }

    public partial class ScrollingMovementMethod : Java.Lang.Object, IMovementMethod
    {
    }

    public partial class LinkMovementMethod : ScrollingMovementMethod
    {
        public static IMovementMethod Instance { get; } = new LinkMovementMethod();
    }

    public partial class DigitsKeyListener : Java.Lang.Object, IKeyListener
    {
        DigitsKeyListener(string accepted)
        {
            Accepted = accepted;
        }

        /// <summary>The characters this listener lets the user type.</summary>
        public string Accepted { get; private set; }

        public static DigitsKeyListener GetInstance(string accepted) => new DigitsKeyListener(accepted);
    }
}
