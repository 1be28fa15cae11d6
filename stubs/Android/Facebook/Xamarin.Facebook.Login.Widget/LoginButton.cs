// Stand-in for Xamarin.Facebook.Login.Widget (Facebook Android SDK login widgets): the project
// imports the namespace; the login button is a plain button here.
using Android.Content;
using Android.Util;

namespace Xamarin.Facebook.Login.Widget
{
    public partial class LoginButton : Android.Widget.Button
    {
        public LoginButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
