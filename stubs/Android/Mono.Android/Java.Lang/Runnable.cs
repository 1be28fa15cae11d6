// Stand-in for Java.Lang.IRunnable and Java.Lang.Runnable (Mono.Android): work a Handler posts.
using System;

namespace Java.Lang
{
    public partial interface IRunnable
    {
        void Run();
    }

    public partial class Runnable : Object, IRunnable
    {
        private readonly Action _handler;

        public Runnable(Action handler)
        {
            _handler = handler;
        }

        public virtual void Run() => _handler?.Invoke();
    }
}
