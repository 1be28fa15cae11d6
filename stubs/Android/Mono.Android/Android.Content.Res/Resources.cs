// Stand-in for Android.Content.Res.Resources, TypedArray and ColorStateList (Mono.Android): the
// app's resource values through ResourceTable, and the screen's size.
using System;
using System.Linq;
using Android.Util;

namespace Android.Content.Res
{
    public partial class Resources : Java.Lang.Object
    {
        internal static readonly Resources App = new Resources();

        private Resources()
        {
        }

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        public string GetString(int id)
        {
            var name = ResourceTable.GetName(id);
            return (name?.Type == "string" ? ResourceTable.GetValue("string", name.Value.Name) : null) ?? throw new NotFoundException(id);
        }

        public string[] GetStringArray(int id)
        {
            var name = ResourceTable.GetName(id);
            return (name?.Type == "array" ? ResourceTable.GetArray(name.Value.Name)?.ToArray() : null) ?? throw new NotFoundException(id);
        }

        public ColorStateList GetColorStateList(int id) => new ColorStateList(new[] { new int[0] }, new[] { ResourceTable.GetColor(id) });

        public partial class NotFoundException : Exception
        {
            public NotFoundException(int id) : base("Resource ID #0x" + id.ToString("x"))
            {
            }
        }
    }

    public partial class ColorStateList : Java.Lang.Object
    {
        public ColorStateList(int[][] states, int[] colors)
        {
            // Only the last colour is kept and the states are ignored; Android's default is the
            // colour of an empty state set, or else the first colour.
            DefaultColor = colors[colors.Length - 1];
        }

        public int DefaultColor { get; }
    }

    // The styled attributes of a view: index i is the attribute that Resource.Styleable names for it,
    // read from the view's XML attributes.
    public partial class TypedArray : Java.Lang.Object
    {
        private readonly IAttributeSet _set;
        private readonly int[] _attrs;

        public TypedArray(IAttributeSet set, int[] attrs)
        {
            _set = set;
            _attrs = attrs;
        }

        public int GetColor(int index, int defValue)
        {
            var value = GetValue(index);
            // A theme reference ("?…") gives defValue here; Android resolves it through the theme.
            return value == null || value.StartsWith("?") ? defValue : ResourceTable.ParseColor(value);
        }

        public void Recycle()
        {
        }

        private string GetValue(int index)
        {
            var attribute = ResourceTable.GetStyleableAttribute(_attrs, index);
            if (attribute == null || _set == null) return null;
            bool android = attribute.StartsWith("android:");
            for (int i = 0; i < _set.AttributeCount; i++)
            {
                var name = _set.GetAttributeName(i);
                int colon = name.IndexOf(':');
                bool match = android ? name == attribute : name.Substring(colon + 1) == attribute && !name.StartsWith("android:");
                if (match) return _set.GetAttributeValue(i);
            }
            return null;
        }
    }
}
