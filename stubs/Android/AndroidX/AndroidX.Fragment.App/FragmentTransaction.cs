// Stand-in for AndroidX.Fragment.App.FragmentTransaction (AndroidX): records add, replace and
// remove; Commit queues them on their FragmentManager, which runs them in order.
using System;
using System.Collections.Generic;

namespace AndroidX.Fragment.App
{
    public partial class FragmentTransaction : Java.Lang.Object
    {
        public const int TransitFragmentOpen = 4097;

        readonly FragmentManager _manager;
        readonly List<Action> _ops = new List<Action>();
        bool _committed;

        internal FragmentTransaction(FragmentManager manager)
        {
            _manager = manager;
        }

        public FragmentTransaction Add(Fragment fragment, string tag) => Add(0, fragment, tag);

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
        {
            _ops.Add(() => _manager.AddFragment(fragment, containerViewId, tag));
            return this;
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
        {
            if (containerViewId == 0) throw new ArgumentException("Must use non-zero containerViewId");
            _ops.Add(() => _manager.ReplaceFragments(containerViewId, fragment, tag));
            return this;
        }

        public FragmentTransaction Remove(Fragment fragment)
        {
            _ops.Add(() => _manager.RemoveFragment(fragment));
            return this;
        }

        /// <summary>
        /// The transit is ignored and nothing is animated, unlike AndroidX.
        /// </summary>
        public FragmentTransaction SetTransition(int transit) => this;

        public int Commit() => CommitInternal();

        /// <summary>
        /// Same as Commit, because no saved-state check is made. AndroidX's Commit throws once the
        /// host's state is saved.
        /// </summary>
        public int CommitAllowingStateLoss() => CommitInternal();

        int CommitInternal()
        {
            if (_committed) throw new InvalidOperationException("commit already called");
            _committed = true;
            _manager.Enqueue(this);
            return -1;
        }

        internal void Execute()
        {
            foreach (var op in _ops) op();
        }
    }
}
