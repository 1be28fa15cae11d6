// Stand-in for AndroidX.AppCompat.App.AlertDialog and its Builder (AndroidX): the same alert as
// Android.App.AlertDialog (title, message, items, buttons as views the host can tap).
using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace AndroidX.AppCompat.App
{
    public partial class AlertDialog : AppCompatDialog
    {
        internal readonly AlertController Alert;

        protected internal AlertDialog(Context context) : this(context, 0)
        {
        }

        protected internal AlertDialog(Context context, int themeResId) : base(context, themeResId)
        {
            Alert = new AlertController(this);
        }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Alert.InstallContent();
        }

        public override void SetTitle(string title)
        {
            base.SetTitle(title);
            Alert.SetTitle(title);
        }

        public void SetMessage(string message) => Alert.SetMessage(message);

        public void SetMessage(ICharSequence message) => Alert.SetMessage(message?.ToString());

        public string Message => Alert.Message;

        public Button GetButton(int whichButton)
        {
            EnsureCreated();
            return Alert.GetButton(whichButton);
        }

        public partial class Builder : Java.Lang.Object
        {
            readonly AlertController.Params P;

            public Builder(Context context) : this(context, 0)
            {
            }

            public Builder(Context context, int themeResId)
            {
                P = new AlertController.Params(context);
            }

            public Context Context => P.Context;

            public Builder SetTitle(int titleId) { P.Title = P.Text(titleId); return this; }
            public Builder SetTitle(string title) { P.Title = title; return this; }
            public Builder SetMessage(int messageId) { P.Message = P.Text(messageId); return this; }
            public Builder SetMessage(string message) { P.Message = message; return this; }
            public Builder SetMessage(ICharSequence message) { P.Message = message?.ToString(); return this; }
            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(P.Text(textId), handler);
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { P.SetButton(AlertController.Positive, text, handler); return this; }
            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNegativeButton(P.Text(textId), handler);
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { P.SetButton(AlertController.Negative, text, handler); return this; }
            public Builder SetCancelable(bool cancelable) { P.Cancelable = cancelable; return this; }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(P.Context);
                P.Apply(dialog, dialog.Alert);
                return dialog;
            }

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }
}
