/*
 * Tracks, per activity, a stack of the fragments shown through it and issues the matching support
 * fragment transactions, so add, replace and remove requests keep the screen and the tracked
 * stacks in step. AddFragment, AddTripSummaryFragment and LoadFragment commit a transaction and
 * then push the fragment, while RemoveFragment pops the activity's stack and removes the given
 * fragment. An activity's entry exists only while its stack has fragments; when a removal empties
 * it or ClearBackStack clears it, OnCallFinish is raised with that activity. HomeActivity also
 * gets OnHomeActivityFragment signals about whether only its first fragment is showing. Most
 * public members take Locker, which guards the shared dictionary and the stacks inside it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using NordeRo.GlobalBooker.Activities;
using NordeRo.GlobalBooker.Fragments;
using NordeRo.GlobalBooker.Models;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace NordeRo.GlobalBooker.Managers
{
    public class FragmentsManager
    {
        #region Singleton

        /// <summary>
        /// Lazy's default mode creates the instance once, even if several threads ask for it at the
        /// same time.
        /// </summary>
        static readonly Lazy<FragmentsManager> Lazy = new Lazy<FragmentsManager>(() => new FragmentsManager());

        public static FragmentsManager Instance => Lazy.Value;

        #endregion

        private static readonly Object Locker = new Object();
        private static readonly Object TripSummaryLocker = new Object();

        /// <summary>
        /// Keyed by activity instance; each stack holds that activity's tracked fragments with the
        /// most recent on top. The private helpers that push, pop or scan these stacks are only
        /// called while Locker is held, because Stack&lt;T&gt; itself is not synchronized.
        /// </summary>
        private static readonly IDictionary<AppCompatActivity, Stack<Fragment>> ActivityFragmentBackStack =
            new ConcurrentDictionary<AppCompatActivity, Stack<Fragment>>();

        /// <summary>
        /// Raised with true by RemoveFragment when HomeActivity is back to showing only its first
        /// fragment, and with false by AddFragment when HomeActivity has more than one tracked
        /// fragment.
        /// </summary>
        public event EventHandler<bool> OnHomeActivityFragment;

        /// <summary>
        /// Raised by ForceCloseFragment, with null sender and null arguments, just before a tracked
        /// fragment of the requested type is force-closed.
        /// </summary>
        public event EventHandler OnAddressActivityFragment; 
        /// <summary>
        /// Counts activities that currently have an entry; an entry is dropped as soon as its stack
        /// is emptied or cleared, so this is the number of activities with at least one tracked
        /// fragment.
        /// </summary>
        public int ActivityCount
        {
            get
            {
                lock (Locker)
                {
                    return ActivityFragmentBackStack.Count;
                }
            }
        }

        /// <summary>
        /// Raised with the activity whose tracked stack was emptied by a removal or cleared by
        /// ClearBackStack.
        /// </summary>
        public event EventHandler<AppCompatActivity> OnCallFinish;

        /// <summary>
        /// Returns the activity's tracked fragment count, or 0 when it has no entry.
        /// </summary>
        public int BackStackCount(AppCompatActivity activity)
        {
            lock (Locker)
            {
                if (ActivityFragmentBackStack.ContainsKey(activity))
                {
                    if (ActivityFragmentBackStack.TryGetValue(activity, out var currentFragments))
                    {
                        return currentFragments?.Count > 0 ? currentFragments.Count : 0;
                    }
                }
            }

            return 0;
        }


        /// <summary>
        /// Compares exact runtime types, so a subclass of the new fragment's type does not count as
        /// a duplicate. Called only from AddFragment while Locker is held.
        /// </summary>
        private bool FragmentTypeAlreadyLoaded(AppCompatActivity activity, Fragment fr)
        {
            if (!ActivityFragmentBackStack.ContainsKey(activity))
                return false;
            if (ActivityFragmentBackStack.TryGetValue(activity, out var currentFragments))
            {
                var fragmentType = fr.GetType();
                foreach (var fragment in currentFragments)
                {
                    if (fragment?.GetType() == fragmentType)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Creates the activity's stack with its first fragment and pushes onto the existing stack
        /// afterwards; callers hold Locker around this.
        /// </summary>
        private static void AddToBackStack(AppCompatActivity activity, Fragment fr)
        {
            if (ActivityFragmentBackStack.ContainsKey(activity))
            {
                if (ActivityFragmentBackStack.TryGetValue(activity, out var currentFragments))
                    currentFragments?.Push(fr);
                else
                {
                    var newFragments = new Stack<Fragment>();
                    newFragments?.Push(fr);
                    ActivityFragmentBackStack[activity] = newFragments;
                }
            }
            else
            {
                var newFragments = new Stack<Fragment>();
                newFragments?.Push(fr);
                ActivityFragmentBackStack.Add(activity, newFragments);
            }
        }

        /// <summary>
        /// Pops the top tracked entry whatever fragment the caller is removing; if that leaves the
        /// stack empty, the activity's entry is dropped and OnCallFinish raised. Any exception,
        /// including one thrown by an OnCallFinish handler, is absorbed so RemoveFragment still
        /// goes on to remove the fragment.
        /// </summary>
        private void RemoveFromBackStack(AppCompatActivity activity)
        {
            try
            {
                if (ActivityFragmentBackStack.ContainsKey(activity))
                {
                    if (ActivityFragmentBackStack.TryGetValue(activity, out var currentFragments))
                    {
                        currentFragments?.Pop();
                        if (currentFragments?.Count == 0)
                        {
                            ActivityFragmentBackStack.Remove(activity);
                            OnCallFinish?.Invoke(this, activity);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Scans every activity's stack and returns false if any of them holds a
        /// TripSummaryFragment, which makes AddTripSummaryFragment refuse a second one. Uses
        /// TripSummaryLocker instead of Locker; AddTripSummaryFragment calls it while already
        /// holding Locker.
        /// </summary>
        public bool CanLoadTripSummaryFragment()
        {
            var canLoad = true;
            lock (TripSummaryLocker)
            {
                if (ActivityFragmentBackStack
                    .Select(entry => entry.Value)
                    .Any(curFragments => curFragments?.Any(fragment => fragment?.GetType() == typeof(TripSummaryFragment)) == true))
                    canLoad = false;
            }

            return canLoad;
        }

        /// <summary>
        /// True only when exactly one activity is tracked and it holds exactly one fragment.
        /// ActivityCount takes Locker again, which works because C# locks are re-entrant on the
        /// same thread. Example: HomeActivity alone with two tracked fragments gives false; after
        /// one RemoveFragment it gives true.
        /// </summary>
        public bool IsHomeFragmentVisible(AppCompatActivity activity)
        {
            lock (Locker)
            {
                if (ActivityCount != 1)
                    return false;
                if (ActivityFragmentBackStack.ContainsKey(activity))
                {
                    if (ActivityFragmentBackStack.TryGetValue(activity, out var currentFragments))
                    {
                        if (currentFragments?.Count == 1)
                            return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Picks the activity to clear: the first entry in the dictionary's enumeration order,
        /// replaced by the first later entry that is not a HomeActivity. With only one tracked
        /// activity, that one is cleared even if it is HomeActivity. The choice is made under
        /// Locker, and ClearBackStack then takes the lock again on its own.
        /// </summary>
        public void ClearVisibleActivity()
        {
            AppCompatActivity lastActivity = null;
            lock (Locker)
            {

                foreach (var entry in ActivityFragmentBackStack)
                {
                    var activity = entry.Key;
                    if (lastActivity == null)
                        lastActivity = activity;
                    else
                    {
                        if (lastActivity != activity && activity.GetType() != typeof(HomeActivity))
                        {
                            lastActivity = activity;
                            break;
                            
                        }
                    }
                }
            }
            if(lastActivity != null)
                ClearBackStack(lastActivity);
        }
        /// <summary>
        /// Removes every tracked fragment of the activity in one transaction, drops its entry and
        /// raises OnCallFinish, then commits. CommitAllowingStateLoss lets the commit go through
        /// even after the activity has saved its state, at the cost that the change may be missing
        /// if that state is restored.
        /// </summary>
        public void ClearBackStack(AppCompatActivity activity)
        {
            lock (Locker)
            {
                if (activity == null)
                    return;
                if (ActivityFragmentBackStack.ContainsKey(activity))
                {
                    if (ActivityFragmentBackStack.TryGetValue(activity, out var currentFragments))
                    {
                        // An existing entry with no fragments is left in place and nothing is
                        // raised.
                        if (currentFragments?.Count < 1)
                            return;
                        var transaction = activity?.SupportFragmentManager
                            ?.BeginTransaction();
                        foreach (var fragment in currentFragments)
                            transaction?.Remove(fragment);
                        currentFragments?.Clear();
                        ActivityFragmentBackStack.Remove(activity);
                        OnCallFinish?.Invoke(this, activity);
                        transaction?.CommitAllowingStateLoss();
                    }
                }
            }
        }

        /// <summary>
        /// Pops and removes fragments until only the bottom one remains; the activity keeps its
        /// entry and OnCallFinish is not raised. Example: with four tracked fragments the loop pops
        /// three (i = 3, 2, 1) and stops when one is left. With fewer than two there is nothing to
        /// remove.
        /// </summary>
        public void ClearFragmentStack(AppCompatActivity activity)
        {
            lock (Locker)
            {
                if (ActivityFragmentBackStack.ContainsKey(activity))
                {
                    if (ActivityFragmentBackStack.TryGetValue(activity, out var currentFragments))
                    {
                        if (currentFragments?.Count < 2)
                            return;
                        var transaction = activity?.SupportFragmentManager
                            ?.BeginTransaction();
                        for (var i = currentFragments.Count - 1; i > 0; i--)
                        {
                            var fragment = currentFragments.Pop();
                            transaction?.Remove(fragment);
                            if (currentFragments.Count == 1)
                            {
                                break;
                            }
                        }

                        transaction?.CommitAllowingStateLoss();
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the container's content, but the tracked stack is not trimmed to match: the new
        /// fragment is simply pushed on top of the existing entries. Only the tracking step runs
        /// under Locker.
        /// </summary>
        public void LoadFragment(AppCompatActivity activity, int containerId, Fragment fragment)
        {
            var transaction = activity?.SupportFragmentManager
                ?.BeginTransaction();
            transaction?.Replace(containerId, fragment, fragment.Tag);
            transaction?.SetTransition(FragmentTransaction.TransitFragmentOpen);
            transaction?.CommitAllowingStateLoss();
            lock (Locker)
            {
                AddToBackStack(activity, fragment);
            }
        }

        /// <summary>
        /// Finds the topmost tracked fragment of exactly this type (a stack enumerates from the
        /// most recently pushed), then calls its public method named ForceCloseFragment through
        /// reflection with no arguments; if the type has no such method, only the event is raised.
        /// This method takes no lock and does not change the tracked stack itself.
        /// </summary>
        public void ForceCloseFragment(AppCompatActivity activity, Type fragmentType)
        {
            if (!ActivityFragmentBackStack.ContainsKey(activity))
                return;

            if (ActivityFragmentBackStack.TryGetValue(activity, out var currentFragments))
            {
                foreach (var fragment in currentFragments)
                {
                    if (fragment?.GetType() == fragmentType)
                    {
                        // close address flow if already in the stack
                        OnAddressActivityFragment?.Invoke(null,null);
                        
                        var getCloseMethod = fragmentType.GetMethod("ForceCloseFragment");
                        getCloseMethod?.Invoke(fragment, null);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds on top of the container's content instead of replacing it, and only when no
        /// activity already tracks a TripSummaryFragment; a refusal is just logged as a warning.
        /// </summary>
        public void AddTripSummaryFragment(AppCompatActivity activity, int containerId, Fragment fragment)
        {
            lock (Locker)
            {
                if (!CanLoadTripSummaryFragment())
                {
                    GlobalBookerModel.Instance.LogMessage("TripSummary Already Loaded", LogType.Warning, null, true);
                    return;
                }
                var transaction = activity?.SupportFragmentManager
                    ?.BeginTransaction();
                transaction?.Add(containerId, fragment, fragment.Tag);
                transaction?.SetTransition(FragmentTransaction.TransitFragmentOpen);
                transaction?.CommitAllowingStateLoss();
                AddToBackStack(activity, fragment);
            }
        }

        /// <summary>
        /// Adds the fragment over the container's current content and tracks it. With
        /// checkDuplicate, a fragment whose exact type is already tracked for this activity is
        /// ignored without any error or event.
        /// </summary>
        public void AddFragment(AppCompatActivity activity, int containerId, Fragment fragment,
            bool checkDuplicate = false, Fragment fragmentToRemove = null, bool raiseOnFragmentLoadEven = false)
        {
            lock (Locker)
            {
                if (checkDuplicate)
                {
                    if (FragmentTypeAlreadyLoaded(activity, fragment))
                        return;
                }

                var transaction = activity?.SupportFragmentManager
                    ?.BeginTransaction();
                transaction?.Add(containerId, fragment, fragment.Tag);
                transaction?.SetTransition(FragmentTransaction.TransitFragmentOpen);
                transaction?.CommitAllowingStateLoss();

                // Runs before this fragment is tracked, so a removed fragment that is the only one
                // tracked empties the activity's stack, which raises OnCallFinish.
                if (fragmentToRemove != null)
                {
                    RemoveFragment(activity, fragmentToRemove, true, false);
                }

                AddToBackStack(activity, fragment);
                // On HomeActivity, a second or later tracked fragment means the home fragment is
                // covered, which is signalled with false.
                if (activity?.GetType() == typeof(HomeActivity))
                {
                    if (ActivityFragmentBackStack.TryGetValue(activity, out var currentFragments))
                    {
                        if (currentFragments?.Count > 1)
                            OnHomeActivityFragment?.Invoke(this, false);
                    }
                }
            }
        }

        /// <summary>
        /// Pops the tracked stack first, then removes the given fragment and runs it at once with
        /// ExecutePendingTransactions, so the fragment manager has settled before the home check.
        /// On HomeActivity, when it is the only tracked activity and is down to one fragment,
        /// OnHomeActivityFragment gets true.
        /// </summary>
        public void RemoveFragment(AppCompatActivity activity, Fragment fragment, bool raiseOnFragmentRemovedEven = true, bool checkClearAll = true)
        {
            lock (Locker)
            {
                RemoveFromBackStack(activity);
                var transaction = activity?.SupportFragmentManager
                    ?.BeginTransaction();
                transaction?.Remove(fragment);
                transaction?.CommitAllowingStateLoss();
                activity?.SupportFragmentManager?.ExecutePendingTransactions();
                if (activity?.GetType() == typeof(HomeActivity) && IsHomeFragmentVisible(activity))
                {
                    OnHomeActivityFragment?.Invoke(this, true);
                }
            }
        }
    }
}
