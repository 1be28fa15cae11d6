/*
 * Shows a list of remarks and reports the chosen one back through the constructor's callback,
 * which also receives this fragment. The list is drawn by RemarksListAdapter, which starts from
 * the Clone() result of the passed selection. Leaving by the toolbar arrow or the back button
 * reports the remark exactly as it was passed in. The Done button reports the adapter's
 * SelectedRemark. Tapping a remark reports it at once. Each exit hides the soft keyboard before
 * the callback runs, so HideKeyboard needs the view from OnCreateView to exist.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.Adapters;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Models;
using AlertDialog = Android.App.AlertDialog;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace NordeRo.GlobalBooker.Fragments
{
    public class RemarksFragment : Fragment, IBackButton
    {
        #region Fields

        private RelativeLayout _rootLayout;
        /// <summary>
        /// Invoked with the outcome and this fragment on every exit path; the fragment does not
        /// remove itself, so the callback is expected to do that.
        /// </summary>
        private readonly Action<NameIdentifierPair, RemarksFragment> _onDoneAction;
        private RecyclerView _rvNotes;
        private NameIdentifierPair _selectedRemark;
        /// <summary>
        /// The reference as passed in, kept unchanged so cancel paths can report it.
        /// </summary>
        private NameIdentifierPair _originalRemark;
        private List<NameIdentifierPair> _remarks;
        private RemarksListAdapter _remarksListAdapter;
        #endregion

        public RemarksFragment(NameIdentifierPair selectedRemark, List<NameIdentifierPair> remarks, Action<NameIdentifierPair, RemarksFragment> onDone)
        {
            _originalRemark = selectedRemark;
            // The adapter is given the Clone() result rather than the caller's object, while
            // _originalRemark keeps the caller's reference for the cancel paths.
            _selectedRemark = selectedRemark?.Clone() as NameIdentifierPair;
            _remarks = remarks;
            _onDoneAction = onDone;
        }

        /// <summary>
        /// Leaves every field unset, so each ?.Invoke on _onDoneAction is skipped and no exit
        /// reports anything.
        /// </summary>
        public RemarksFragment()
        {
        }

        #region Base Methods

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.RemarksFragment, null);

            _rootLayout = view.FindViewById<RelativeLayout>(Resource.Id.rootLayout);

            var toolBar = view.FindViewById<Toolbar>(Resource.Id.toolbar);

            toolBar?.SetBackgroundColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.toolbarColor)));
            ((AppCompatActivity)Activity).SetSupportActionBar(toolBar);
            var actionBar = ((AppCompatActivity)Activity).SupportActionBar;
            actionBar.SetDisplayHomeAsUpEnabled(true);

            // A cancel path: it reports _originalRemark and ignores any selection made in the
            // list.
            toolBar.NavigationClick += (sender, args) =>
            {
                HideKeyboard();
                _onDoneAction?.Invoke(_originalRemark, this);
            };

            var btnDone = view.FindViewById<Button>(Resource.Id.btnDone);
            btnDone.Click += (sender, args) =>
            {
                HideKeyboard();
                // Reads the adapter's current selection at click time instead of _selectedRemark.
                _onDoneAction?.Invoke(_remarksListAdapter.SelectedRemark, this);
            };

            _rvNotes = view.FindViewById<RecyclerView>(Resource.Id.rvNotes);

            _remarksListAdapter = new RemarksListAdapter(_remarks, _selectedRemark);
            var layoutManager = new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false);

            _rvNotes.SetLayoutManager(layoutManager);

            _rvNotes.SetAdapter(_remarksListAdapter);
            _rvNotes.SetItemAnimator(new DefaultItemAnimator());

            var itemDecoration = new DividerItemDecoration(_rvNotes.Context, layoutManager.Orientation);
            _rvNotes.AddItemDecoration(itemDecoration);

            // Tapping a row both updates _selectedRemark and ends the screen, so a single tap
            // confirms the choice.
            _remarksListAdapter.CurrentRemarkChanged += (sender, remark) =>
            {
                _selectedRemark = remark;

                HideKeyboard();
                _onDoneAction?.Invoke(_selectedRemark, this);
            };

            _remarksListAdapter.NotifyDataSetChanged();

            return view;
        }

        #endregion Base Methods

        #region Private Methods

        private void HideKeyboard()
        {
            var inputManager = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
            // Focus is cleared first so no EditText can keep or reopen the keyboard.
            Activity?.CurrentFocus?.ClearFocus();

            // Fragment.View is the view returned by OnCreateView, so this call only works after
            // that method has run.
            inputManager.HideSoftInputFromWindow(View.RootView.WindowToken, HideSoftInputFlags.None);
        }

        #endregion Private Methods

        #region Interface Methods

        /// <summary>
        /// Called for the back button through IBackButton and behaves like the toolbar arrow.
        /// </summary>
        public void OnBackButtonClick()
        {
            HideKeyboard();
            _onDoneAction?.Invoke(_originalRemark, this);
        }

        #endregion Interface Methods
    }
}
