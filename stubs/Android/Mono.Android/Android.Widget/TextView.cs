// Stand-in for Android.Widget.TextView (Mono.Android): keeps its text, hint and text settings;
// changing the text runs it through the input filters and raises TextChanged as Android does.
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Java.Lang;

namespace Android.Widget
{
    public partial class TextView : View
    {
        string _text = string.Empty;
        ICharSequence _formatted;
        IInputFilter[] _filters = new IInputFilter[0];

        public TextView(Context context) : base(context)
        {
        }

        /// <summary>Takes android:text, hint and maxLength from the XML attributes.</summary>
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            if (attrs == null) return;
            if (int.TryParse(attrs.GetAttributeValue(AndroidNamespace, "maxLength"), out var maxLength))
                _filters = new IInputFilter[] { new InputFilterLengthFilter(maxLength) };
            if (attrs.GetAttributeValue(AndroidNamespace, "text") is string text) Text = ResolveString(text);
            Hint = ResolveString(attrs.GetAttributeValue(AndroidNamespace, "hint"));
        }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs)
        {
        }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs)
        {
        }

        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        public string Text
        {
            get => _text;
            set => SetText(new SpannableString(value ?? string.Empty), BufferType.Normal, formatted: false);
        }

        public ICharSequence TextFormatted
        {
            get => _formatted ?? new SpannableString(_text);
            set => SetText(value, BufferType.Normal);
        }

        public void SetText(ICharSequence text, BufferType type) => SetText(text ?? new SpannableString(string.Empty), type, formatted: true);

        void SetText(ICharSequence text, BufferType type, bool formatted)
        {
            foreach (var filter in _filters)
                text = filter.FilterFormatted(text, 0, text.Length(), new SpannableString(string.Empty), 0, 0) ?? text;
            string old = _text, now = text.ToString();
            _text = now;
            _formatted = formatted ? text : null;
            SelectionStart = SelectionEnd = 0;
            TextChanged?.Invoke(this, new TextChangedEventArgs(now, 0, old.Length, now.Length));
        }

        /// <summary>Adds text at the end, as typing does: the filters see the insertion, and the events report it.</summary>
        public void Append(string text)
        {
            ICharSequence source = new SpannableString(text ?? string.Empty);
            foreach (var filter in _filters)
                source = filter.FilterFormatted(source, 0, source.Length(), new SpannableString(_text), _text.Length, _text.Length) ?? source;
            string added = source.ToString(), old = _text;
            _text = old + added;
            _formatted = null;
            SelectionStart = SelectionEnd = _text.Length;
            TextChanged?.Invoke(this, new TextChangedEventArgs(_text, old.Length, 0, added.Length));
        }

        public int Length() => _text.Length;

        public int SelectionStart { get; protected set; }
        public int SelectionEnd { get; protected set; }

        public IInputFilter[] GetFilters() => _filters;

        public void SetFilters(IInputFilter[] filters) => _filters = filters ?? new IInputFilter[0];

        public string Hint { get; set; }

        public virtual InputTypes InputType { get; set; } = InputTypes.ClassText;

        public IKeyListener KeyListener { get; set; }

        public IMovementMethod MovementMethod { get; set; }

        public GravityFlags Gravity { get; set; } = GravityFlags.Top | GravityFlags.Start;

        /// <summary>Lines of text: nothing is measured here, so each line break starts a line.</summary>
        public int LineCount => _text.Length == 0 ? 0 : _text.Split('\n').Length;

        public int CurrentTextColor { get; private set; }
        public ColorStateList TextColors { get; private set; }
        public int CurrentHintTextColor { get; private set; }
        public ColorStateList HintTextColors { get; private set; }

        public void SetTextColor(Color color)
        {
            CurrentTextColor = color.ToArgb();
            // Android stores a one-color ColorStateList here, so TextColors is not null after this
            // call there, whereas this stub clears it.
            TextColors = null;
        }

        /// <summary>
        /// CurrentTextColor keeps its old value here, while Android recomputes it from the list for
        /// the view's current state.
        /// </summary>
        public void SetTextColor(ColorStateList colors) => TextColors = colors;

        public void SetHintTextColor(Color color)
        {
            CurrentHintTextColor = color.ToArgb();
            // As with the text color, Android keeps a one-color list for the hint, whereas this
            // stub sets HintTextColors to null.
            HintTextColors = null;
        }

        public void SetHintTextColor(ColorStateList colors) => HintTextColors = colors;

        public Typeface Typeface { get; set; }
        public TypefaceStyle TypefaceStyle { get; private set; }

        public void SetTypeface(Typeface tf, TypefaceStyle style)
        {
            Typeface = tf;
            TypefaceStyle = style;
        }

        /// <summary>Runs an editor action, as the keyboard's action key does: raises EditorAction.</summary>
        public void OnEditorAction(ImeAction actionCode)
        {
            // Only raises the event. Android also runs the default action when no listener handles
            // it, such as moving focus on Next or closing the keyboard on Done.
            EditorAction?.Invoke(this, new EditorActionEventArgs(false, actionCode));
        }

        public partial class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, ImeAction actionId)
            {
                Handled = handled;
                ActionId = actionId;
            }

            public bool Handled { get; set; }
            public ImeAction ActionId { get; private set; }
        }

        public enum BufferType
        {
            Normal = 0,
            Spannable = 1,
            Editable = 2
        }
    }
}
