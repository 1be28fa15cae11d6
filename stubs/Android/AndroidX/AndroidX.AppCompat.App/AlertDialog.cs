// Stand-in for AndroidX.AppCompat.App.AlertDialog and its Builder (AndroidX): the same alert as
// Android.App.AlertDialog (title, message and buttons as views the host can read and tap).
using System;
using Android.App;
using Android.Content;

namespace AndroidX.AppCompat.App
{
    public partial class AlertDialog : AppCompatDialog
    {
        internal readonly AlertController Alert;

        protected internal AlertDialog(Context context) : base(context)
        {
            Alert = new AlertController(this);
        }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Alert.InstallContent();
        }

        public partial class Builder : Java.Lang.Object
        {
            readonly AlertController P = new AlertController(null);
            readonly Context _context;

            public Builder(Context context)
            {
                _context = context;
            }

            /// <summary>
            /// This builder takes only string titles and messages and positive and negative
            /// buttons, whereas the AndroidX builder also offers resource-id overloads, a neutral
            /// button, lists and custom views.
            /// </summary>
            public Builder SetTitle(string title) { P.Title = title; return this; }
            public Builder SetMessage(string message) { P.Message = message; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { P.SetButton(0, text, handler); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { P.SetButton(1, text, handler); return this; }
            public Builder SetCancelable(bool cancelable) { P.Cancelable = cancelable; return this; }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(_context);
                P.CopyTo(dialog, dialog.Alert);
                return dialog;
            }
        }
    }
}
