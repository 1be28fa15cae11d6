// Stand-in for Android.Text.SpannableString, SpannableStringBuilder, ISpanned, ISpannable and
// SpanTypes (Mono.Android): text that keeps the spans set on it; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using Java.Lang;

namespace Android.Text
{
    public partial interface ISpanned : ICharSequence
    {
    }

    public partial interface ISpannable : ISpanned
    {
        void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags);
        void RemoveSpan(Java.Lang.Object what);
    }

    /// <summary>The text and spans shared by SpannableString and SpannableStringBuilder.</summary>
    public abstract partial class SpannableStringInternal : Java.Lang.Object, ISpannable
    {
        protected string Text;

        /// <summary>Each span kept with its range and flags, in the order set.</summary>
        public List<(Java.Lang.Object What, int Start, int End, SpanTypes Flags)> Spans { get; } = new List<(Java.Lang.Object, int, int, SpanTypes)>();

        protected SpannableStringInternal(string text)
        {
            Text = text ?? string.Empty;
        }

        protected SpannableStringInternal(ICharSequence source) : this(source?.ToString())
        {
            if (source is SpannableStringInternal spanned) Spans.AddRange(spanned.Spans);
        }

        public virtual void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            // Bad bounds throw System.IndexOutOfRangeException here, where Android throws
            // IndexOutOfBoundsException. Android also rejects a Paragraph span that does not sit
            // on paragraph boundaries, which this stub does not check.
            if (start < 0 || end < start || end > Text.Length)
                throw new IndexOutOfRangeException("setSpan (" + start + " ... " + end + ") ends beyond length " + Text.Length);
            // Setting a span that is already present moves it to the end of Spans, whereas Android
            // updates it where it stands.
            RemoveSpan(what);
            Spans.Add((what, start, end, flags));
        }

        public void RemoveSpan(Java.Lang.Object what) => Spans.RemoveAll(s => ReferenceEquals(s.What, what));

        public char CharAt(int index) => Text[index];
        public int Length() => Text.Length;
        public override string ToString() => Text;
        public IEnumerator<char> GetEnumerator() => Text.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class SpannableString : SpannableStringInternal
    {
        public SpannableString(string source) : base(source)
        {
        }

        public SpannableString(ICharSequence source) : base(source)
        {
        }

        public static SpannableString ValueOf(ICharSequence source) => source as SpannableString ?? new SpannableString(source);
    }

    public partial class SpannableStringBuilder : SpannableStringInternal
    {
        public SpannableStringBuilder() : base(string.Empty)
        {
        }

        public SpannableStringBuilder(string text) : base(text)
        {
        }

        public SpannableStringBuilder(ICharSequence text) : base(text)
        {
        }
    }

    [Flags]
    public enum SpanTypes
    {
        Composing = 256,
        ExclusiveExclusive = 33,
        ExclusiveInclusive = 34,
        InclusiveExclusive = 17,
        InclusiveInclusive = 18,
        Intermediate = 512,
        MarkMark = 17,
        MarkPoint = 18,
        Paragraph = 51,
        PointMark = 33,
        PointPoint = 34,
        PriorityShift = 16,
        User = -16777216,
        UserShift = 24
    }
}
