// Stand-in for AndroidX.Fragment.App.FragmentManager (AndroidX): keeps the fragments added to an
// activity (or to a parent fragment) and moves each one to its host's lifecycle state. Commits
// are queued and run on the main looper, at the host's next lifecycle step, or by
// ExecutePendingTransactions, as on Android.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Util;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public partial class FragmentManager : Java.Lang.Object, LayoutInflater.IFactory2
    {
        readonly List<Fragment> _added = new List<Fragment>();
        readonly List<FragmentTransaction> _pending = new List<FragmentTransaction>();
        readonly FragmentActivity _activity;
        readonly Fragment _parent;
        int _hostState = Fragment.Initializing;
        bool _executing, _scheduled;

        internal FragmentManager(FragmentActivity activity)
        {
            _activity = activity;
        }

        internal FragmentManager(Fragment parent)
        {
            _parent = parent;
            _hostState = parent.State;
        }

        FragmentActivity Activity => _activity ?? _parent?.Activity;

        /// <summary>The fragments added here, in the order they were added.</summary>
        public IList<Fragment> Fragments => _added.ToList();

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        public Fragment FindFragmentById(int id)
        {
            for (int i = _added.Count - 1; i >= 0; i--)
                if (_added[i].Id == id) return _added[i];
            return null;
        }

        public Fragment FindFragmentByTag(string tag)
        {
            if (tag == null) return null;
            for (int i = _added.Count - 1; i >= 0; i--)
                if (_added[i].Tag == tag) return _added[i];
            return null;
        }

        public bool ExecutePendingTransactions() => ExecPendingActions();

        internal void Enqueue(FragmentTransaction transaction)
        {
            lock (_pending) _pending.Add(transaction);
            if (_scheduled) return;
            _scheduled = true;
            Looper.MainLooper.Post(() =>
            {
                _scheduled = false;
                ExecPendingActions();
            }, 0);
        }

        internal bool ExecPendingActions()
        {
            // A nested call returns false and does nothing. AndroidX throws IllegalStateException
            // when its pending actions are run while they are already being executed.
            if (_executing) return false;
            bool didSomething = false;
            _executing = true;
            try
            {
                while (true)
                {
                    FragmentTransaction next;
                    lock (_pending)
                    {
                        if (_pending.Count == 0) break;
                        next = _pending[0];
                        _pending.RemoveAt(0);
                    }
                    next.Execute();
                    didSomething = true;
                }
            }
            finally
            {
                _executing = false;
            }
            return didSomething;
        }

        // ---- operations (run by FragmentTransaction) ----------------------------------------

        internal void AddFragment(Fragment fragment, int containerId, string tag)
        {
            if (_added.Contains(fragment)) throw new InvalidOperationException("Fragment already added: " + fragment);
            if (containerId != 0) fragment.Id = containerId;
            if (tag != null) fragment.Tag = tag;
            fragment.ParentFragmentManager = this;
            fragment.IsAdded = true;
            _added.Add(fragment);
            MoveToState(fragment, _hostState);
        }

        internal void RemoveFragment(Fragment fragment)
        {
            if (!_added.Remove(fragment)) return;
            fragment.IsAdded = false;
            MoveToState(fragment, Fragment.Initializing);
        }

        internal void ReplaceFragments(int containerId, Fragment fragment, string tag)
        {
            foreach (var old in _added.Where(f => f.Id == containerId && f != fragment).ToList())
                RemoveFragment(old);
            if (!_added.Contains(fragment)) AddFragment(fragment, containerId, tag);
        }

        // ---- lifecycle ----------------------------------------------------------------------

        internal void DispatchState(int state)
        {
            _hostState = state;
            foreach (var fragment in _added.ToList())
                if (_added.Contains(fragment)) MoveToState(fragment, state);
            if (state > Fragment.Initializing) ExecPendingActions();
        }

        internal void MoveToState(Fragment f, int target)
        {
            if (!f.IsAdded) target = Fragment.Initializing;
            target = Math.Min(target, f.IsAdded ? _hostState : Fragment.Initializing);

            if (f.State < Fragment.Created && target >= Fragment.Created)
            {
                f.Activity = Activity;
                f.ParentFragmentManager = this;
                f.OnAttach(Activity);
                f.State = Fragment.Attached;
                // Fragment state is never saved here. So OnCreate, OnViewCreated and
                // OnActivityCreated always receive null, even where AndroidX would pass the
                // restored bundle.
                f.OnCreate(null);
                f.State = Fragment.Created;
                if (f.HasChildFragmentManager) f.ChildFragmentManager.DispatchState(Fragment.Created);
            }
            if (f.State < Fragment.ActivityCreated && target >= Fragment.ActivityCreated)
            {
                if (f.View == null)
                {
                    ViewGroup container = null;
                    if (f.Id != 0 && !f.FromLayout)
                    {
                        container = FindContainer(f.Id);
                        if (container == null)
                            throw new InvalidOperationException("No view found for id " + f.Id + " for fragment " + f);
                    }
                    CreateView(f, container);
                    if (f.View != null && container != null) container.AddView(f.View);
                    if (f.View != null) f.OnViewCreated(f.View, null);
                }
                f.OnActivityCreated(null);
                f.State = Fragment.ActivityCreated;
                f.AfterActivityCreated();
                if (f.HasChildFragmentManager) f.ChildFragmentManager.DispatchState(Fragment.ActivityCreated);
            }
            if (f.State < Fragment.Started && target >= Fragment.Started)
            {
                f.OnStart();
                f.State = Fragment.Started;
                f.AfterStart();
                if (f.HasChildFragmentManager) f.ChildFragmentManager.DispatchState(Fragment.Started);
            }
            if (f.State < Fragment.Resumed && target >= Fragment.Resumed)
            {
                f.OnResume();
                f.State = Fragment.Resumed;
                if (f.HasChildFragmentManager) f.ChildFragmentManager.DispatchState(Fragment.Resumed);
            }

            if (f.State >= Fragment.Resumed && target < Fragment.Resumed)
            {
                if (f.HasChildFragmentManager) f.ChildFragmentManager.DispatchState(Fragment.Started);
                f.OnPause();
                f.State = Fragment.Started;
            }
            if (f.State >= Fragment.Started && target < Fragment.Started)
            {
                if (f.HasChildFragmentManager) f.ChildFragmentManager.DispatchState(Fragment.ActivityCreated);
                f.BeforeStop();
                f.OnStop();
                f.State = Fragment.ActivityCreated;
            }
            if (f.State >= Fragment.ActivityCreated && target < Fragment.ActivityCreated)
            {
                if (f.HasChildFragmentManager) f.ChildFragmentManager.DispatchState(Fragment.Created);
                f.OnDestroyView();
                (f.View?.Parent as ViewGroup)?.RemoveView(f.View);
                f.View = null;
                f.State = Fragment.Created;
                f.AfterDestroyView();
            }
            if (f.State >= Fragment.Created && target < Fragment.Created)
            {
                if (f.HasChildFragmentManager) f.ChildFragmentManager.DispatchState(Fragment.Initializing);
                f.OnDestroy();
                f.OnDetach();
                f.State = Fragment.Initializing;
                f.Activity = null;
                f.AfterDetach();
            }
        }

        void CreateView(Fragment f, ViewGroup container)
        {
            f.View = f.OnCreateView(f.OnGetLayoutInflater(null), container, null);
        }

        ViewGroup FindContainer(int id)
        {
            if (_parent != null) return _parent.View?.FindViewById(id) as ViewGroup;
            return Activity?.FindViewById(id) as ViewGroup;
        }

        // ---- <fragment android:name=…> in a layout -------------------------------------------

        /// <summary>The inflater factory of the activity's and fragments' layouts: creates (or finds
        /// again) the fragment a &lt;fragment&gt; element names, adds it here under the element's id
        /// and tag, and gives its view to the layout.</summary>
        View LayoutInflater.IFactory2.OnCreateView(View parent, string name, Context context, IAttributeSet attrs)
        {
            if (name != "fragment") return null;
            const string android = "http://schemas.android.com/apk/res/android";
            string className = attrs.GetAttributeValue(android, "name") ?? attrs.GetAttributeValue(null, "class");
            int id = ResourceTable.Resolve(attrs.GetAttributeValue(android, "id"));
            string tag = attrs.GetAttributeValue(android, "tag");
            // Neither an id nor a tag is required. A layout fragment with both missing is still
            // created, and it gets Id 0 and a null tag. AndroidX throws for such an element when
            // its parent has no id either.
            var fragment = (id != 0 ? FindFragmentById(id) : null) ?? FindFragmentByTag(tag);
            if (fragment == null)
            {
                var type = FindType(className) ?? throw new InflateException("Unknown fragment class " + className);
                // Passing true lets a non-public parameterless constructor be used. AndroidX needs
                // a public empty constructor and throws when it is missing.
                fragment = (Fragment)Activator.CreateInstance(type, true);
                fragment.FromLayout = true;
                fragment.Id = id;
                fragment.Tag = tag;
                AddFragment(fragment, 0, null);
            }
            if (fragment.View == null)
            {
                if (fragment.State < Fragment.Created) MoveToState(fragment, Fragment.Created);
                CreateView(fragment, parent as ViewGroup);
                if (fragment.View == null) throw new InflateException("Fragment " + className + " did not create a view.");
                if (id != 0 && fragment.View.Id == View.NoId) fragment.View.Id = id;
                fragment.OnViewCreated(fragment.View, null);
            }
            return fragment.View;
        }

        // Managed full name, or a Java name (com.google.android.gms.maps.SupportMapFragment):
        // the Fragment class with that simple name.
        static Type FindType(string className)
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (var assembly in assemblies)
            {
                var type = assembly.GetType(className, false);
                if (type != null) return type;
            }
            // A name that is not found as written falls back to the first Fragment subclass with
            // the same simple name in any loaded assembly. For example, com.x.MapFragment can
            // match a managed Other.MapFragment. AndroidX loads exactly the named class.
            string simple = className.Substring(className.LastIndexOf('.') + 1);
            foreach (var assembly in assemblies)
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var type in types)
                    if (type.Name == simple && typeof(Fragment).IsAssignableFrom(type)) return type;
            }
            return null;
        }
    }
}
