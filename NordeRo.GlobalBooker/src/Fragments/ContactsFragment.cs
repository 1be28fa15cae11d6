/*
 * Shows the contacts in a RecyclerView through ContactsListAdapter and filters them as the search
 * box changes. Done hides the keyboard and passes every contact with IsSelected true, together
 * with this fragment, to the callback. Back hides the keyboard and removes the fragment through
 * FragmentsManager. The fragment keeps the caller's own list instance rather than a copy, and
 * gives that list to the adapter.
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
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.Adapters;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;
using Fragment = AndroidX.Fragment.App.Fragment;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace NordeRo.GlobalBooker.Fragments
{
    /// <summary>
    /// Lets the user tick phone contacts (a tap toggles Contact.IsSelected) and hands the ticked
    /// ones to the caller on Done; the caller removes the fragment. Back leaves without a change.
    /// </summary>
    public class ContactsFragment : Fragment, IBackButton
    {
        private readonly List<Contact> _contacts;
        private readonly Action<List<Contact>, ContactsFragment> _onDoneAction;
        private ContactsListAdapter _contactsListAdapter;

        public ContactsFragment(List<Contact> contacts, Action<List<Contact>, ContactsFragment> onDone)
        {
            // A null list becomes empty, so the adapter and the FindAll on Done always have a list
            // to work on.
            _contacts = contacts ?? new List<Contact>();
            _onDoneAction = onDone;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.ContactsFragment, null);

            var toolbar = view.FindViewById<Toolbar>(Resource.Id.toolbar);
            toolbar?.SetBackgroundColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.toolbarColor)));
            ((AppCompatActivity)Activity).SetSupportActionBar(toolbar);
            ((AppCompatActivity)Activity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            toolbar.NavigationClick += (sender, args) => OnBackButtonClick();

            var rvContacts = view.FindViewById<RecyclerView>(Resource.Id.rvContacts);
            _contactsListAdapter = new ContactsListAdapter(_contacts);
            var layoutManager = new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false);
            rvContacts.SetLayoutManager(layoutManager);
            rvContacts.SetAdapter(_contactsListAdapter);
            rvContacts.SetItemAnimator(new DefaultItemAnimator());
            rvContacts.AddItemDecoration(new DividerItemDecoration(rvContacts.Context, layoutManager.Orientation));

            var txtSearchContacts = view.FindViewById<EditText>(Resource.Id.txtSearchContacts);
            txtSearchContacts.TextChanged += (sender, args) =>
            {
                // Each keystroke sets the new filter. Current row views are then dropped before
                // the full rebind, so rows are rebuilt for the filtered set.
                _contactsListAdapter.SetFilterText(txtSearchContacts.Text);
                rvContacts.RemoveAllViewsInLayout();
                _contactsListAdapter.NotifyDataSetChanged();
            };

            var btnDone = view.FindViewById<Button>(Resource.Id.btnDone);
            btnDone.Click += (sender, args) =>
            {
                // Hidden before the callback runs, while this fragment's View and Activity are
                // still attached.
                HideKeyboard();
                // FindAll scans the whole _contacts list, not the filtered rows, so ticked
                // contacts hidden by the current search are still returned; null entries are
                // skipped by the ?. check.
                _onDoneAction?.Invoke(_contacts.FindAll(contact => contact?.IsSelected == true), this);
            };

            return view;
        }

        public void OnBackButtonClick()
        {
            HideKeyboard();
            FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, this, true, true);
        }

        private void HideKeyboard()
        {
            // Every step is null-conditional, so this does nothing when the fragment is detached;
            // focus is cleared before the soft keyboard is hidden.
            var inputManager = (InputMethodManager)Activity?.GetSystemService(Context.InputMethodService);
            Activity?.CurrentFocus?.ClearFocus();
            inputManager?.HideSoftInputFromWindow(View?.RootView?.WindowToken, HideSoftInputFlags.None);
        }
    }
}
