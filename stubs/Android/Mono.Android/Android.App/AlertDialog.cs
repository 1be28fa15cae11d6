// Stand-in for Android.App.AlertDialog and its Builder (Mono.Android): title, message, list items
// and buttons, laid out as views (android:id/message, android:id/button1 and button2) that the host
// reads and taps. A button or an item runs its handler and then dismisses the dialog.
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace Android.App
{
    public partial class AlertDialog : Dialog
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
            readonly AlertController P;
            readonly Context _context;

            public Builder(Context context)
            {
                _context = context;
                P = new AlertController(null);
            }

            public Builder SetTitle(int titleId) => SetTitle(_context.Resources.GetString(titleId));
            public Builder SetTitle(string title) { P.Title = title; return this; }
            public Builder SetMessage(string message) { P.Message = message; return this; }
            public Builder SetMessage(ICharSequence message) => SetMessage(message?.ToString());
            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(_context.Resources.GetString(textId), handler);
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { P.SetButton(0, text, handler); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { P.SetButton(1, text, handler); return this; }
            public Builder SetItems(int itemsId, EventHandler<DialogClickEventArgs> handler) { P.Items = _context.Resources.GetStringArray(itemsId); P.ItemsHandler = handler; return this; }
            public Builder SetCancelable(bool cancelable) { P.Cancelable = cancelable; return this; }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(_context);
                P.CopyTo(dialog, dialog.Alert);
                return dialog;
            }
        }
    }

    /// <summary>The content of an alert dialog (Android's and AppCompat's): what the builder
    /// collected, laid out as views when the dialog is first shown.</summary>
    internal sealed partial class AlertController
    {
        static readonly int[] Which = { (int)DialogButtonType.Positive, (int)DialogButtonType.Negative };

        readonly Dialog _dialog;
        public string Title, Message;
        public string[] Items;
        public EventHandler<DialogClickEventArgs> ItemsHandler;
        public bool Cancelable = true;
        readonly string[] _buttonText = new string[2];
        readonly EventHandler<DialogClickEventArgs>[] _buttonHandler = new EventHandler<DialogClickEventArgs>[2];

        public AlertController(Dialog dialog)
        {
            _dialog = dialog;
        }

        public void SetButton(int slot, string text, EventHandler<DialogClickEventArgs> handler)
        {
            _buttonText[slot] = text;
            _buttonHandler[slot] = handler;
        }

        public void CopyTo(Dialog dialog, AlertController alert)
        {
            alert.Message = Message;
            alert.Items = Items;
            alert.ItemsHandler = ItemsHandler;
            for (int slot = 0; slot < 2; slot++) alert.SetButton(slot, _buttonText[slot], _buttonHandler[slot]);
            if (Title != null) dialog.SetTitle(Title);
            dialog.SetCancelable(Cancelable);
        }

        public void InstallContent()
        {
            var context = _dialog.Context;
            // Everything is laid out as one plain vertical list, with the title as the first
            // TextView beside the message and buttons, unlike Android, which puts the title in its
            // own title area and the buttons in a separate button bar.
            var root = new LinearLayout(context) { Orientation = Orientation.Vertical };
            if (!string.IsNullOrEmpty(_dialog.Title)) root.AddView(new TextView(context) { Text = _dialog.Title });
            var message = new TextView(context) { Id = Android.Resource.Id.Message, Text = Message };
            if (string.IsNullOrEmpty(Message)) message.Visibility = ViewStates.Gone;
            root.AddView(message);
            for (int i = 0; Items != null && i < Items.Length; i++)
            {
                int which = i;
                var item = new TextView(context) { Text = Items[i], Clickable = true };
                item.Click += (s, e) =>
                {
                    ItemsHandler?.Invoke(_dialog, new DialogClickEventArgs(which));
                    _dialog.Dismiss();
                };
                root.AddView(item);
            }
            int[] ids = { Android.Resource.Id.Button1, Android.Resource.Id.Button2 };
            for (int slot = 0; slot < 2; slot++)
            {
                if (_buttonText[slot] == null) continue;
                int s = slot;
                var button = new Button(context) { Id = ids[slot], Text = _buttonText[slot] };
                button.Click += (sender, e) =>
                {
                    _buttonHandler[s]?.Invoke(_dialog, new DialogClickEventArgs(Which[s]));
                    _dialog.Dismiss();
                };
                root.AddView(button);
            }
            _dialog.SetContentView(root);
        }
    }
}
