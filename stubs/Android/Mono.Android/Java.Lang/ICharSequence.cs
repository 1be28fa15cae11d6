// Stand-in for Java.Lang.ICharSequence (Mono.Android): text that spans and strings hand on; as in
// Xamarin it enumerates its chars, and ToString() gives the text.
using System.Collections.Generic;
using Android.Runtime;

namespace Java.Lang
{
    public partial interface ICharSequence : IJavaObject, IEnumerable<char>
    {
        char CharAt(int index);

        int Length();
    }
}
