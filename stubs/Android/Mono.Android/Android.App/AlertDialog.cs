// Stand-in for Android.App.AlertDialog and its Builder (Mono.Android): title, message, list items
// and up to three buttons, laid out as views (ids android:id/message, button1-3) so the host can
// read and tap them. A button or item runs its handler and then dismisses the dialog.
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

        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => Alert.SetButton(whichButton, text, handler);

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
            public Builder SetTitle(ICharSequence title) { P.Title = title?.ToString(); return this; }
            public Builder SetMessage(int messageId) { P.Message = P.Text(messageId); return this; }
            public Builder SetMessage(string message) { P.Message = message; return this; }
            public Builder SetMessage(ICharSequence message) { P.Message = message?.ToString(); return this; }
            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(P.Text(textId), handler);
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { P.SetButton(AlertController.Positive, text, handler); return this; }
            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNegativeButton(P.Text(textId), handler);
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { P.SetButton(AlertController.Negative, text, handler); return this; }
            public Builder SetNeutralButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNeutralButton(P.Text(textId), handler);
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { P.SetButton(AlertController.Neutral, text, handler); return this; }
            public Builder SetItems(int itemsId, EventHandler<DialogClickEventArgs> handler) { P.Items = P.Context.Resources.GetStringArray(itemsId); P.ItemsHandler = handler; return this; }
            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { P.Items = items; P.ItemsHandler = handler; return this; }
            public Builder SetView(View view) { P.View = view; return this; }
            public Builder SetView(int layoutResId) { P.ViewLayoutResId = layoutResId; return this; }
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

    /// <summary>Builds and keeps the content of an alert dialog (Android and AppCompat alike).</summary>
    internal sealed partial class AlertController
    {
        public const int Positive = -1, Negative = -2, Neutral = -3;
        public const int IdMessage = 16908299, IdTitle = 16908310, IdButton1 = 16908313, IdButton2 = 16908314, IdButton3 = 16908315;

        readonly Dialog _dialog;
        readonly string[] _buttonText = new string[3];
        readonly EventHandler<DialogClickEventArgs>[] _buttonHandler = new EventHandler<DialogClickEventArgs>[3];
        readonly Button[] _buttons = new Button[3];
        TextView _title, _message;
        string[] _items;
        EventHandler<DialogClickEventArgs> _itemsHandler;
        View _customView;
        int _customLayout;

        public AlertController(Dialog dialog)
        {
            _dialog = dialog;
        }

        public string Title { get; private set; }
        public string Message { get; private set; }

        static int Slot(int which) => which == Positive ? 0 : which == Negative ? 1 : which == Neutral ? 2 : -1;

        public void SetTitle(string title)
        {
            Title = title;
            if (_title != null) _title.Text = title;
        }

        public void SetMessage(string message)
        {
            Message = message;
            if (_message != null) _message.Text = message;
        }

        public void SetButton(int which, string text, EventHandler<DialogClickEventArgs> handler)
        {
            int slot = Slot(which);
            if (slot < 0) return;
            _buttonText[slot] = text;
            _buttonHandler[slot] = handler;
            if (_buttons[slot] != null) _buttons[slot].Text = text;
        }

        public void SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
        {
            _items = items;
            _itemsHandler = handler;
        }

        public void SetView(View view, int layoutResId)
        {
            _customView = view;
            _customLayout = layoutResId;
        }

        public Button GetButton(int which)
        {
            int slot = Slot(which);
            return slot < 0 ? null : _buttons[slot];
        }

        public void InstallContent()
        {
            var context = _dialog.Context;
            var root = new LinearLayout(context) { Orientation = Orientation.Vertical };
            _title = new TextView(context) { Id = IdTitle, Text = Title };
            if (string.IsNullOrEmpty(Title)) _title.Visibility = ViewStates.Gone;
            root.AddView(_title);
            _message = new TextView(context) { Id = IdMessage, Text = Message };
            if (string.IsNullOrEmpty(Message)) _message.Visibility = ViewStates.Gone;
            root.AddView(_message);
            if (_items != null)
            {
                for (int i = 0; i < _items.Length; i++)
                {
                    int which = i;
                    var item = new TextView(context) { Text = _items[i], Clickable = true };
                    item.Click += (s, e) =>
                    {
                        _itemsHandler?.Invoke(_dialog, new DialogClickEventArgs(which));
                        _dialog.Dismiss();
                    };
                    root.AddView(item);
                }
            }
            if (_customView == null && _customLayout != 0)
                _customView = LayoutInflater.From(context).Inflate(_customLayout, root, false);
            if (_customView != null) root.AddView(_customView);
            int[] ids = { IdButton1, IdButton2, IdButton3 };
            int[] whiches = { Positive, Negative, Neutral };
            for (int slot = 0; slot < 3; slot++)
            {
                int s = slot;
                var button = new Button(context) { Id = ids[slot], Text = _buttonText[slot] };
                if (_buttonText[slot] == null) button.Visibility = ViewStates.Gone;
                button.Click += (sender, e) =>
                {
                    _buttonHandler[s]?.Invoke(_dialog, new DialogClickEventArgs(whiches[s]));
                    _dialog.Dismiss();
                };
                _buttons[slot] = button;
                root.AddView(button);
            }
            _dialog.SetContentView(root);
        }

        /// <summary>What a Builder collects before it creates the dialog.</summary>
        internal sealed class Params
        {
            public Params(Context context)
            {
                Context = context;
            }

            public readonly Context Context;
            public string Title, Message;
            public string[] Items;
            public EventHandler<DialogClickEventArgs> ItemsHandler;
            public View View;
            public int ViewLayoutResId;
            public bool Cancelable = true;
            readonly string[] _text = new string[3];
            readonly EventHandler<DialogClickEventArgs>[] _handler = new EventHandler<DialogClickEventArgs>[3];

            public string Text(int resId) => Context.Resources.GetString(resId);

            public void SetButton(int which, string text, EventHandler<DialogClickEventArgs> handler)
            {
                _text[Slot(which)] = text;
                _handler[Slot(which)] = handler;
            }

            public void Apply(Dialog dialog, AlertController alert)
            {
                if (Title != null) dialog.SetTitle(Title);
                alert.SetMessage(Message);
                alert.SetItems(Items, ItemsHandler);
                alert.SetView(View, ViewLayoutResId);
                alert.SetButton(Positive, _text[0], _handler[0]);
                alert.SetButton(Negative, _text[1], _handler[1]);
                alert.SetButton(Neutral, _text[2], _handler[2]);
                dialog.SetCancelable(Cancelable);
            }
        }
    }
}
