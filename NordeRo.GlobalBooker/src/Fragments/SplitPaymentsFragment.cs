/*
 * Shows a booking's split payments and, when adding is allowed, lets the user invite more people
 * either from device contacts or as blank manual rows. Three lists drive the screen: the caller's
 * existing payments, invitations picked from contacts, and manual entries. All three are handed as
 * the same instances to SplitPaymentsListAdapter, so BindInvitations must run after any of them
 * changes. The Invite button and the adapter's per-row action both collect MatchingPhoneNumber
 * from the picked and manual invitations and pass that list to the caller's invite action. When
 * contact permission is flagged, contacts are copied from ContactsManager. They fill in names on
 * existing payments and supply the contact picker, which leaves out anyone who already has a split
 * payment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.Adapters;
using NordeRo.GlobalBooker.Fragments.DialogFragments;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Fragments
{
    /// <summary>
    /// The back key and the toolbar arrow both simply remove this fragment through
    /// FragmentsManager.
    /// </summary>
    public class SplitPaymentsFragment : AndroidX.Fragment.App.Fragment, IBackButton
    {
        private RelativeLayout _rootLayout;
        /// <summary>
        /// This is the caller's own list and is not copied; GetContacts writes contact names into
        /// its items.
        /// </summary>
        private readonly List<SplitPayment> _splitPayments;
        /// <summary>
        /// Replaced wholesale each time the contact picker returns.
        /// </summary>
        private readonly List<SplitPayment> _newInvitations = new List<SplitPayment>();
        /// <summary>
        /// Holds rows added through the dialog's manual option; a row starts empty and is shown by
        /// the adapter.
        /// </summary>
        private readonly List<SplitPayment> _manualInvitations = new List<SplitPayment>();
        /// <summary>
        /// Only set when adding is allowed; otherwise it stays null and both invite paths do
        /// nothing, because they call it with ?.Invoke.
        /// </summary>
        private readonly Action<List<string>, SplitPaymentsFragment> _inviteAction;
        private readonly bool _canAddSplitPayments = false;
        private readonly bool _showFare = false;
        private readonly bool _contactPermissionGranted = false;
        private readonly string _currencySymbol = null;
        private RecyclerView _rvInvitations;
        private SplitPaymentsListAdapter _splitPaymentsListAdapter;
        /// <summary>
        /// Stays empty unless contact permission was granted, and then the dialog's contacts option
        /// does nothing.
        /// </summary>
        private readonly List<Contact> _contactsList;
        
        public SplitPaymentsFragment (List<SplitPayment> splitPayments, bool canAddSplitPayments, bool showFare, 
                                      string currencySymbol, bool contactPermissionGranted, Action<List<string>, SplitPaymentsFragment> inviteAction)
        {
            _splitPayments             = splitPayments;
            _canAddSplitPayments       = canAddSplitPayments;
            _showFare                  = showFare;
            _currencySymbol            = currencySymbol;
            _contactPermissionGranted  = contactPermissionGranted; 
            _contactsList              = new List<Contact>();
            if (canAddSplitPayments)
            {
                _newInvitations        = new List<SplitPayment>();
                _inviteAction          = inviteAction;
            }
        }
        
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.SplitPaymentsFragment, null);

            _rootLayout = view.FindViewById<RelativeLayout>(Resource.Id.rootLayout);

            var toolbar = view.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            toolbar?.SetBackgroundColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.toolbarColor)));
            ((AppCompatActivity)Activity).SetSupportActionBar(toolbar);
            var actionBar = ((AppCompatActivity)Activity).SupportActionBar;
            actionBar.SetDisplayHomeAsUpEnabled(true);
            toolbar.NavigationClick += (sender, args) =>
            {
                OnBackButtonClick();
            };

            Button btnAdd = view.FindViewById<Button>(Resource.Id.btnAdd);
            btnAdd.Click += (sender, args) => { AddInvitationClicked(); };
            // The add button and the invite button row are both hidden when adding is not allowed.
            btnAdd.Visibility = _canAddSplitPayments ? ViewStates.Visible : ViewStates.Gone;

            _rvInvitations = view.FindViewById<RecyclerView>(Resource.Id.rvInvitations);

            var rlButtonView = view.FindViewById<RelativeLayout>(Resource.Id.rlButtonView);
            rlButtonView.Visibility = _canAddSplitPayments ? ViewStates.Visible : ViewStates.Gone;

            Button btnInvite = view.FindViewById<Button>(Resource.Id.btnInvite);
            // Numbers are listed with contact picks first, then manual rows, in list order; the
            // caller receives copies of the strings.
            btnInvite.Click += (sender, args) =>
            {
                HideKeyboard();
                var invits = new List<string>();
                foreach (var newInvitation in _newInvitations)
                {
                    invits.Add(newInvitation?.MatchingPhoneNumber?.Clone() as string);
                }
                foreach (var manualInvitation in _manualInvitations)
                {
                    invits.Add(manualInvitation?.MatchingPhoneNumber?.Clone() as string);
                }
                _inviteAction?.Invoke(invits, this);
            };

            // The row callback sends the same pending numbers as the Invite button, plus the
            // tapped payment's number at the end.
            _splitPaymentsListAdapter = new SplitPaymentsListAdapter(_currencySymbol, _splitPayments, _newInvitations, _manualInvitations, _canAddSplitPayments, _showFare, (payment) =>
            {
                HideKeyboard();
                var invits = new List<string>();
                foreach (var newInvitation in _newInvitations)
                {
                    invits.Add(newInvitation?.MatchingPhoneNumber?.Clone() as string);
                }
                foreach (var manualInvitation in _manualInvitations)
                {
                    invits.Add(manualInvitation?.MatchingPhoneNumber?.Clone() as string);
                }
                invits.Add(payment?.MatchingPhoneNumber?.Clone() as string);
                _inviteAction?.Invoke(invits, this);
            });
            LinearLayoutManager invitationLayoutManager = new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false);
            _rvInvitations.SetLayoutManager(invitationLayoutManager);
            _rvInvitations.SetAdapter(_splitPaymentsListAdapter);
            _rvInvitations.SetItemAnimator(new DefaultItemAnimator());
            DividerItemDecoration dividerItemDecoration = new DividerItemDecoration(_rvInvitations.Context, invitationLayoutManager.Orientation);
            _rvInvitations.AddItemDecoration(dividerItemDecoration);

            // The list is bound once right away; GetContacts binds it again after filling in
            // names, but only when split payments exist.
            BindInvitations();
            if (_contactPermissionGranted)
            {
                GetContacts();
            }
            
            return view;
        }
        
        /// <summary>
        /// With clearAll true, child views are dropped before the refresh; the contact picker does
        /// this after it replaces the picked invitations. The adapter's indexes are updated before
        /// NotifyDataSetChanged so the rows it redraws use current positions.
        /// </summary>
        public void BindInvitations(bool clearAll = false)
        {
            if (clearAll)
                _rvInvitations.RemoveAllViewsInLayout();
            _splitPaymentsListAdapter.UpdateAllIndex();
            _splitPaymentsListAdapter.NotifyDataSetChanged();
        }
        
        public void OnBackButtonClick ()
        {
            FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, this, true, true);
        }
        
        private void AddInvitationClicked()
        {
            // The dialog takes two actions: the first opens the contact picker and the second adds
            // a manual row.
            SplitPaymentAddDialogFragment splitPaymentAddDialogFragment = new SplitPaymentAddDialogFragment(() =>
            {
                if (_contactsList?.Count > 0)
                {
                    var availableContacts = new List<Contact>();
                    foreach (var contact in _contactsList)
                    {
                        // Contacts whose MatchingPhoneNumberEx ordinally equals that of an
                        // existing split payment are left out. Clones are used so that setting
                        // IsSelected below leaves _contactsList unchanged.
                        if (_splitPayments.FirstOrDefault(sp => string.CompareOrdinal(sp.MatchingPhoneNumberEx, contact?.MatchingPhoneNumberEx) == 0) == null)
                            availableContacts.Add(contact?.Clone() as Contact);
                    }
                    foreach (var availableContact in availableContacts)
                    {
                        // Contacts already in either invitation list start out selected, so
                        // reopening the picker shows the earlier choices.
                        var selected = _newInvitations.FirstOrDefault(ni => string.CompareOrdinal(ni.MatchingPhoneNumberEx, availableContact?.MatchingPhoneNumberEx) == 0) != null;
                        if (!selected && _manualInvitations.FirstOrDefault(mi => string.CompareOrdinal(mi.MatchingPhoneNumberEx, availableContact?.MatchingPhoneNumberEx) == 0) != null)
                            selected = true;
                        if (selected)
                            availableContact.IsSelected = true;
                    }
                    FragmentsManager.Instance.AddFragment((AppCompatActivity)Activity, Resource.Id.frameContainer, new ContactsFragment(availableContacts, (selectedContacts, fragment) =>
                    {
                        // The picker's result replaces all previous contact picks. A picked
                        // contact that also matches a manual row removes that row; for example, a
                        // manual row with number X plus picking contact X leaves one invitation
                        // for X, not two.
                        _newInvitations?.Clear();
                        foreach (var selectedContact in selectedContacts)
                        {
                            var contact = _manualInvitations.FirstOrDefault(mi => string.CompareOrdinal(mi.MatchingPhoneNumberEx, selectedContact?.MatchingPhoneNumberEx) == 0);
                            if (contact != null)
                                _manualInvitations.Remove(contact);
                            _newInvitations?.Add(new SplitPayment() {Mobile = selectedContact?.PhoneNumber?.Clone() as string, UserName = selectedContact?.Name?.Clone() as string});
                        }
                        // The picker is removed before the rebind, and the rebind clears old row
                        // views because the list contents were swapped.
                        FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, fragment, true, true);
                        Activity?.RunOnUiThread(() =>
                        {
                            BindInvitations(true);
                        });
                    }), false);
                }
            }, () =>
            {
                // A blank row is added only if no manual row has an empty Mobile, so tapping the
                // manual option twice without filling anything in still leaves one blank row.
                var lastMissingPayment = _manualInvitations?.LastOrDefault(msp => string.IsNullOrWhiteSpace(msp.Mobile));
                if (lastMissingPayment == null)
                    _manualInvitations?.Add(new SplitPayment());
                BindInvitations();
            });
            
            splitPaymentAddDialogFragment.Show(ParentFragmentManager, "Add Invitations Dialog");
        }

        /// <summary>
        /// Copies the shared contacts, then puts contact names on existing split payments whose
        /// numbers match.
        /// </summary>
        private void GetContacts()
        {
            foreach(var contact in ContactsManager.Instance.ContactsList)
                _contactsList.Add(contact?.Clone() as Contact);
            
            if (_splitPayments?.Count > 0)
            {
                foreach (var splitPayment in _splitPayments)
                {
                    if(string.IsNullOrWhiteSpace(splitPayment?.Mobile))
                        continue;
                    
                    // Spaces are stripped and the number is wrapped in a Contact so
                    // MatchingPhoneNumberEx is computed the same way on both sides; for example,
                    // "12 34 56" is compared as "123456".
                    var number = splitPayment?.Mobile?.Replace(" ","");
                    var matchingContactNumber = new Contact () { PhoneNumber = number }; 
                    var foundContact = _contactsList?.FirstOrDefault(contact => string.CompareOrdinal(contact?.MatchingPhoneNumberEx, matchingContactNumber?.MatchingPhoneNumberEx) == 0);
                    // The first matching contact wins when several share a number.
                    if (foundContact != null)
                        splitPayment.UserName = foundContact.Name?.Clone() as string;
                }
                BindInvitations();
            }
        }
        
        /// <summary>
        /// Focus is cleared before the keyboard is hidden using the root view's window token.
        /// </summary>
        private void HideKeyboard()
        {
            InputMethodManager imm = (InputMethodManager)Activity?.GetSystemService(Context.InputMethodService);
            Activity?.CurrentFocus?.ClearFocus();
            imm.HideSoftInputFromWindow(View.RootView.WindowToken, HideSoftInputFlags.None);
        }
    }
}
