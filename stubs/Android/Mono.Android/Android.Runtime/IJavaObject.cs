// Stand-in for Android.Runtime.IJavaObject and the JavaCast<T>() extension (Mono.Android). With no
// Java VM every object already is its .NET type, so JavaCast is a checked .NET cast.
using System;

namespace Android.Runtime
{
    public partial interface IJavaObject
    {
        IntPtr Handle { get; }
    }

    public static partial class Extensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class
        {
            return instance == null ? null : (TResult)(object)instance;
        }
    }
}
