// Stand-in for Java.Lang.Character and Java.Lang.Boolean (Mono.Android).
namespace Java.Lang
{
    public sealed partial class Character : Object
    {
        /// <summary>
        /// Throws on an unpaired surrogate; Java returns that char.
        /// </summary>
        public static int CodePointAt(string seq, int index) => char.ConvertToUtf32(seq, index);
    }

    public sealed partial class Boolean : Object
    {
        public Boolean(bool value)
        {
            Value = value;
        }

        public bool Value { get; }

        public static implicit operator Boolean(bool value) => new Boolean(value);

        public override string ToString() => Value ? "true" : "false";
    }
}
