/*
 * Shows a list of tracking contacts (TrackLorlaZaData) in a RecyclerView and lets the user add new
 * ones, either picked from the device contacts or typed in, then save or remove them through
 * GlobalBookerModel behind a PIN dialog. Three lists are shared by reference with
 * ParentTrackerListAdapter: saved contacts, contacts picked in ContactsFragment, and manually
 * typed rows. The fragment changes these lists and then calls BindTrackerContacts, which
 * reattaches the swipe helper and refreshes the adapter. Display names come from matching phone
 * numbers against cloned device contacts in _contactsList. BindTrackerContacts needs the adapter
 * and touch helper that OnCreateView creates, so it must not run before OnCreateView.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.Adapters;
using NordeRo.GlobalBooker.CustomControl;
using NordeRo.GlobalBooker.Fragments.DialogFragments;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Fragments
{
    public class TrackingDetailsFragment : Fragment,IBackButton
    {
        RelativeLayout _rootLayout;
        /// <summary>
        /// The caller's list is stored as is and handed to the adapter, so the reloads in
        /// BindTrackerContacts clear and refill the caller's list too.
        /// </summary>
        readonly List<TrackLorlaZaData> _addedContacts;
        /// <summary>
        /// Controls whether the Add button and the bottom button bar are shown, and is passed on to
        /// the adapter.
        /// </summary>
        readonly bool _canAddParentTrackerContact;
        /// <summary>
        /// When false, the Add button skips the contact picker and goes straight to a manual entry
        /// row; GetContacts sets it.
        /// </summary>
        bool _contactPermissionGranted;
        /// <summary>
        /// Stays false unless adding is allowed and no add callback is given, so removal is only
        /// offered in standalone mode.
        /// </summary>
        bool _canRemoveContacts;
        RecyclerView _rvParentTrackerContacts;
        ProgressBar _progressBar;
        ParentTrackerListAdapter _parentTrackerListAdapter;
        ItemTouchHelper _parentTrackerItemTouchHelper;

        /// <summary>
        /// Cloned device contacts filled by GetContacts; they feed both the picker and the name
        /// lookup for saved numbers.
        /// </summary>
        readonly List<Contact> _contactsList;
        /// <summary>
        /// Entries chosen in ContactsFragment; each confirmed pick replaces the whole list.
        /// </summary>
        readonly List<TrackLorlaZaData> _newContacts = new List<TrackLorlaZaData>();
        /// <summary>
        /// Typed rows; a blank TrackLorlaZaData is added as an empty row for the user to fill in.
        /// </summary>
        readonly List<TrackLorlaZaData> _manualAddedContacts = new List<TrackLorlaZaData>();
        
        /// <summary>
        /// When set, Save hands the pending numbers and this fragment to the callback instead of
        /// calling the model. Back navigation then removes only this fragment.
        /// </summary>
        readonly System.Action<List<string>, TrackingDetailsFragment> _addAction;

        /// <summary>
        /// If canAddParentTrackerContact is false, the add callback is dropped and removal stays
        /// off, so the screen only lists contacts.
        /// </summary>
        public TrackingDetailsFragment(List<TrackLorlaZaData> addedContacts, bool canAddParentTrackerContact, bool contactPermissionGranted, System.Action<List<string>,TrackingDetailsFragment> addAction)
        {
            _addedContacts = addedContacts;
            _canAddParentTrackerContact = canAddParentTrackerContact;
            _contactPermissionGranted = contactPermissionGranted;
            _contactsList = new List<Contact>();

            if (canAddParentTrackerContact)
            {
                _newContacts = new List<TrackLorlaZaData>();
                _addAction = addAction;
                _canRemoveContacts = _addAction == null;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.TrackingDetailsFragment, null);

            _rootLayout = view.FindViewById<RelativeLayout>(Resource.Id.rootLayout);

            AndroidX.AppCompat.Widget.Toolbar toolbar = view.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            toolbar?.SetBackgroundColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.toolbarColor)));
            ((AppCompatActivity)Activity).SetSupportActionBar(toolbar);
            ActionBar actionBar = ((AppCompatActivity)Activity).SupportActionBar;
            actionBar.SetDisplayHomeAsUpEnabled(true);

            // Standalone mode draws a 75 by 75 home menu icon. The toolbar navigation handler is
            // only hooked up when an add callback exists.
            if (_addAction == null)
            {
                Bitmap bitmap = AppStyle.ImageOfHomeMenuIcon(new RectF(0f, 0f, 75f, 75f), Color.ParseColor(Resources.GetString(Resource.String.menuIconColor)));
                actionBar.SetHomeAsUpIndicator(new BitmapDrawable(Resources, bitmap));
            }
            else
                toolbar.NavigationClick += OnNavigationClick;

            Button btnAdd = view.FindViewById<Button>(Resource.Id.btnAdd);
            btnAdd.Click += AddButtonClicked;
            btnAdd.Visibility = _canAddParentTrackerContact ? ViewStates.Visible : ViewStates.Gone;

            _rvParentTrackerContacts = view.FindViewById<RecyclerView>(Resource.Id.rvParentTrackerContacts);

            RelativeLayout rlButtonView = view.FindViewById<RelativeLayout>(Resource.Id.rlButtonView);
            rlButtonView.Visibility = _canAddParentTrackerContact ? ViewStates.Visible : ViewStates.Gone;

            Button btnSave = view.FindViewById<Button>(Resource.Id.btnSave);
            btnSave.Click += SaveButtonClicked;

            // The adapter receives the same three list objects, so changes made here appear after
            // NotifyDataSetChanged without passing anything again.
            _parentTrackerListAdapter = new ParentTrackerListAdapter(_addedContacts, _newContacts,_manualAddedContacts, _canAddParentTrackerContact, _canRemoveContacts);
            LinearLayoutManager layoutManager = new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false);
            _rvParentTrackerContacts.SetLayoutManager(layoutManager);
            _rvParentTrackerContacts.SetAdapter(_parentTrackerListAdapter);
            _rvParentTrackerContacts.SetItemAnimator(new DefaultItemAnimator());
            DividerItemDecoration dividerItemDecoration = new DividerItemDecoration(_rvParentTrackerContacts.Context, layoutManager.Orientation);
            _rvParentTrackerContacts.AddItemDecoration(dividerItemDecoration);

            // The helper is only built here; BindTrackerContacts attaches it to the RecyclerView.
            ItemTouchHelper.Callback callback = new ParentTrackerItemTouchHelperCallback(_parentTrackerListAdapter, view, this);
            _parentTrackerItemTouchHelper = new ItemTouchHelper(callback);


            // A bind with no flags only attaches the helper, reindexes and notifies the adapter.
            BindTrackerContacts();

            // Device contacts are loaded only with permission; GetContacts then fills in names for
            // saved numbers.
            if (_contactPermissionGranted)
            {
                GetContacts(true);
            }

            _progressBar = view.FindViewById<ProgressBar>(Resource.Id.progressBar);

            return view;
        }

        /// <summary>
        /// Without contact permission this adds a blank manual row. Otherwise a dialog offers
        /// picking from contacts (first action) or typing a number (AddPhoneNumbersManually).
        /// </summary>
        private void AddTrackerClicked()
        {
            if (!_contactPermissionGranted)
            {
                AddPhoneNumbersManually();
                return;
            }

            SplitPaymentAddDialogFragment contactDialog = new SplitPaymentAddDialogFragment(() =>
            {
                // The picker opens only when device contacts were loaded; with an empty list the
                // pick choice does nothing.
                if (_contactsList?.Count > 0)
                {
                    List<Contact> availableContacts = new List<Contact>();

                    // Contacts whose MatchingPhoneNumberEx ordinally equals a saved contact's are
                    // left out. The rest are cloned so the picker's IsSelected flags are set on
                    // copies, not on _contactsList.
                    foreach (Contact contact in _contactsList)
                    {
                        if (_addedContacts.FirstOrDefault(sp => string.CompareOrdinal(sp.MatchingPhoneNumberEx, contact?.MatchingPhoneNumberEx) == 0) == null)
                            availableContacts.Add(contact?.Clone() as Contact);
                    }

                    // Contacts already pending, picked or typed, start out selected, so reopening
                    // the picker shows the current choice. For example, a typed number equal to a
                    // contact's number preselects that contact.
                    foreach (Contact availableContact in availableContacts)
                    {
                        bool disableContact = _newContacts.FirstOrDefault(ni => string.CompareOrdinal(ni.MatchingPhoneNumberEx, availableContact?.MatchingPhoneNumberEx) == 0) != null;

                        if (!disableContact && _manualAddedContacts.FirstOrDefault(mi => string.CompareOrdinal(mi.MatchingPhoneNumberEx, availableContact?.MatchingPhoneNumberEx) == 0) != null)
                            disableContact = true;

                        if (disableContact)
                            availableContact.IsSelected = true;
                    }

                    // On confirm, the selection replaces _newContacts. Any typed row with the same
                    // number is dropped so a number is not listed twice.
                    FragmentsManager.Instance.AddFragment((AppCompatActivity)Activity, Resource.Id.frameContainer, new ContactsFragment(availableContacts,(selectedContacts, fragment)=>{
                        _newContacts?.Clear();

                        foreach (var selectedContact in selectedContacts)
                        {
                            TrackLorlaZaData existingData = _manualAddedContacts.FirstOrDefault(mi => string.CompareOrdinal(mi.MatchingPhoneNumberEx, selectedContact?.MatchingPhoneNumberEx) == 0);
                            if (existingData != null)
                                _manualAddedContacts.Remove(existingData);

                            // Picked entries get only Mobile and UserName; they have no server ID
                            // until saved.
                            _newContacts?.Add(new TrackLorlaZaData { Mobile = selectedContact?.PhoneNumber?.Clone() as string, UserName = selectedContact?.Name?.Clone() as string });
                        }
                        // The picker is removed before the list is rebound and its child views are
                        // cleared.
                        FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, fragment, true, true);

                        Activity?.RunOnUiThread(() =>
                        {
                            BindTrackerContacts(true);
                        });
                    }), false);
                }
            }, AddPhoneNumbersManually);

            contactDialog.Show(ParentFragmentManager, "Add Tracker Contact Dialog");
        }

        /// <summary>
        /// A blank row is added only when no typed row has an empty or whitespace mobile, so
        /// repeated taps do not stack blank rows.
        /// </summary>
        private void AddPhoneNumbersManually()
        {
            if (_manualAddedContacts?.LastOrDefault(msp => string.IsNullOrWhiteSpace(msp.Mobile)) == null)
                _manualAddedContacts?.Add(new TrackLorlaZaData());

            BindTrackerContacts(true);
        }

        /// <summary>
        /// Rebuilds _contactsList from clones of the shared ContactsManager list. If that list is
        /// empty, a new ContactsManager is created and its list is used instead.
        /// </summary>
        public void GetContacts(bool permissionGranted = true)
        {
            _contactPermissionGranted = permissionGranted;

            _contactsList.Clear();


            if (ContactsManager.Instance.ContactsList.Count == 0)
            {
                ContactsManager contactsManager = new ContactsManager();
                foreach (Contact contact in contactsManager.ContactsList)
                    _contactsList.Add(contact?.Clone() as Contact);
            }
            else
            {
                foreach (Contact contact in ContactsManager.Instance.ContactsList)
                    _contactsList.Add(contact?.Clone() as Contact);
            }

            // Names saved contacts by exact ordinal equality of MatchingPhoneNumberEx; entries
            // with no mobile are skipped.
            if (_addedContacts?.Count > 0)
            {
                foreach (TrackLorlaZaData addedContact in _addedContacts)
                {
                    if (string.IsNullOrWhiteSpace(addedContact?.Mobile))
                        continue;

                    // Spaces are stripped and the number is wrapped in a temporary Contact so it
                    // is compared through the same MatchingPhoneNumberEx property as the device
                    // contacts.
                    string matchingNumber = addedContact?.Mobile?.Replace(" ", "");
                    Contact matchingContactNumber = new Contact()
                    {
                        PhoneNumber = matchingNumber
                    };

                    Contact contact = _contactsList?.FirstOrDefault(contact => string.CompareOrdinal(contact?.MatchingPhoneNumberEx, matchingContactNumber?.MatchingPhoneNumberEx) == 0);
                    if (contact != null)
                        addedContact.UserName = contact.Name?.Clone() as string;
                }

                // Rebinds only when there are saved contacts; otherwise the list is left as it is.
                BindTrackerContacts();
            }
        }

        /// <summary>
        /// clearAllItems reloads saved contacts from the model and drops all pending rows.
        /// clearAddedOnly reloads saved contacts but keeps pending rows. With neither flag set, the
        /// list is only refreshed. clearAllItems wins when both are set. clearRecycleView also
        /// clears the RecyclerView's child views.
        /// </summary>
        public void BindTrackerContacts(bool clearRecycleView = false, bool clearAllItems = false, bool clearAddedOnly = false)
        {
            // Attaching to null first detaches the helper, so each bind starts from a fresh
            // attachment. The first call is also the first attach.
            _parentTrackerItemTouchHelper.AttachToRecyclerView(null);
            _parentTrackerItemTouchHelper.AttachToRecyclerView(_rvParentTrackerContacts);

            if (clearAllItems)
            {
                _addedContacts?.Clear();
                
                // The saved list is rebuilt from clones of the model's contacts; nothing is added
                // when the model holds no contact list.
                List<TrackLorlaZaData> addedContacts = new List<TrackLorlaZaData>();
                if(GlobalBookerModel.Instance.TrackLorlaZaContacts != null && GlobalBookerModel.Instance.TrackLorlaZaContacts.Contacts != null)
                    foreach (TrackLorlaZaData trackLorlaZa in GlobalBookerModel.Instance.TrackLorlaZaContacts?.Contacts)
                        addedContacts.Add(trackLorlaZa?.Clone() as TrackLorlaZaData);

                if (addedContacts?.Count > 0)
                    _addedContacts?.AddRange(addedContacts);

                _newContacts?.Clear();
                _manualAddedContacts?.Clear();

                // With no saved contacts after the reload there is nothing to name, so the adapter
                // is refreshed and the method ends here.
                if (!(_addedContacts?.Count > 0))
                {
                    _parentTrackerListAdapter.UpdateAllIndex();
                    _parentTrackerListAdapter.NotifyDataSetChanged();
                    return;
                }

                foreach (TrackLorlaZaData addedContact in _addedContacts)
                {
                    if (string.IsNullOrWhiteSpace(addedContact?.Mobile))
                        continue;

                    // Naming here uses a looser rule than GetContacts. Spaces and one leading 0
                    // are removed, then the first contact whose MatchingPhoneNumber contains the
                    // rest is used. For example, "07 123 456" becomes "7123456", which matches a
                    // contact number "+447123456".
                    string matchingNumber = addedContact?.Mobile?.Replace(" ", "");
                    if (matchingNumber.StartsWith("0"))
                        matchingNumber = matchingNumber.Substring(1);

                    Contact contact = _contactsList?.FirstOrDefault(contact => contact?.MatchingPhoneNumber?.Contains(matchingNumber) == true);
                    if (contact != null)
                        addedContact.UserName = contact.Name?.Clone() as string;
                }

            }
            else if (clearAddedOnly)
            {
                // Same reload and naming as above, but picked and typed rows survive, so unsaved
                // input stays after a removal.
                _addedContacts?.Clear();

                List<TrackLorlaZaData> addedContacts = new List<TrackLorlaZaData>();
                if (GlobalBookerModel.Instance.TrackLorlaZaContacts != null && GlobalBookerModel.Instance.TrackLorlaZaContacts.Contacts != null)
                    foreach (TrackLorlaZaData trackLorlaZa in GlobalBookerModel.Instance.TrackLorlaZaContacts?.Contacts)
                        addedContacts.Add(trackLorlaZa?.Clone() as TrackLorlaZaData);

                if (addedContacts?.Count > 0)
                    _addedContacts?.AddRange(addedContacts);

                if (_addedContacts?.Count > 0)
                {
                    foreach (TrackLorlaZaData addedContact in _addedContacts)
                    {
                        if (string.IsNullOrWhiteSpace(addedContact?.Mobile))
                            continue;

                        string matchingNumber = addedContact?.Mobile?.Replace(" ", "");
                        if (matchingNumber.StartsWith("0"))
                            matchingNumber = matchingNumber.Substring(1);

                        Contact contact = _contactsList?.FirstOrDefault(contact => contact?.MatchingPhoneNumber?.Contains(matchingNumber)==true);
                        if (contact != null)
                            addedContact.UserName = contact.Name?.Clone() as string;
                    }
                }
            }

            // Row indexes are recomputed before every notify, whichever branch ran.
            _parentTrackerListAdapter.UpdateAllIndex();
            
            // Clearing laid-out child views forces every row to be recreated rather than reused
            // after a reload.
            if (clearRecycleView)
            {
                Activity?.RunOnUiThread(()=>
                {
                    _rvParentTrackerContacts.RemoveAllViewsInLayout();
                });
            }

            _parentTrackerListAdapter.NotifyDataSetChanged();
        }

        #region Event Handlers
        /// <summary>
        /// Only subscribed in callback mode; it routes through the same logic as the hardware back
        /// button.
        /// </summary>
        void OnNavigationClick(object o, AndroidX.AppCompat.Widget.Toolbar.NavigationClickEventArgs args) => OnBackButtonClick();

        void AddButtonClicked(object sender, System.EventArgs args) => AddTrackerClicked();

        /// <summary>
        /// Collects MatchingPhoneNumber from picked rows, then typed rows. Nothing happens when
        /// both lists are empty. In callback mode the numbers go to the callback unchanged. In
        /// standalone mode, already saved numbers are filtered out before a PIN is asked.
        /// </summary>
        void SaveButtonClicked(object sender, System.EventArgs args)
        {
            HideKeyboard();

            List<string> trackingContacts = new List<string>();

            foreach (TrackLorlaZaData newContact in _newContacts)
                trackingContacts.Add(newContact?.MatchingPhoneNumber?.Clone() as string);

            foreach (TrackLorlaZaData manualAddedContact in _manualAddedContacts)
                trackingContacts.Add(manualAddedContact?.MatchingPhoneNumber?.Clone() as string);

            if (trackingContacts.Count > 0)
            {
                if (_addAction != null)
                    _addAction?.Invoke(trackingContacts,this);
                else
                {
                    List<TrackLorlaZaData> addedContacts = new List<TrackLorlaZaData>();
                    if (GlobalBookerModel.Instance.TrackLorlaZaContacts != null && GlobalBookerModel.Instance.TrackLorlaZaContacts.Contacts != null)
                        foreach (TrackLorlaZaData trackLorlaZa in GlobalBookerModel.Instance.TrackLorlaZaContacts?.Contacts)
                            addedContacts.Add(trackLorlaZa?.Clone() as TrackLorlaZaData);

                    if (addedContacts?.Count > 0)
                    {
                        foreach (TrackLorlaZaData trackingContact in addedContacts)
                        {
                            // Every occurrence equal to a saved number is removed. For example,
                            // pending ["123","456","123"] with "123" saved leaves ["456"].
                            List<string> deupilcateContacts = trackingContacts?.FindAll(t => string.CompareOrdinal(t, trackingContact?.MatchingPhoneNumber) == 0);
                            if (deupilcateContacts?.Count > 0)
                            {
                                foreach (string deupilcateContact in deupilcateContacts)
                                    trackingContacts.Remove(deupilcateContact);
                            }

                        }
                    }

                    // When every pending number was already saved, no server call is made and the
                    // list is just reset from the model.
                    if (trackingContacts?.Count > 0)
                    {
                        // The entered PIN is passed on as text; HideKeyboard is given as the
                        // dialog's second action.
                        PinInfoDialog pinInfoDialog = new PinInfoDialog((pin) =>
                        {
                            // When the configuration enables the privacy policy, the user must
                            // agree before the numbers are sent.
                            if (GlobalBookerModel.Instance.AppConfiguration?.ParentTrackerPrivacyPolicyEnabled == true)
                            {
                                ShowParentPrivacyPolicyAndAddContacts(trackingContacts, pin.ToString());
                            }
                            else
                            {
                                Activity?.RunOnUiThread(() =>
                                {
                                    _progressBar.Visibility = ViewStates.Visible;
                                });

                                // After the call completes, the list is always fully reloaded from
                                // the model and pending rows are dropped, even on failure. An
                                // alert appears only on failure with a non-empty message.
                                GlobalBookerModel.Instance.AddTrackLorlaZaContacts(trackingContacts, pin.ToString(), (success, message) =>
                                {
                                    Activity?.RunOnUiThread(() =>
                                    {
                                        HideKeyboard();
                                        BindTrackerContacts(true, true);
                                        _progressBar.Visibility = ViewStates.Gone;

                                        if (!success && !string.IsNullOrWhiteSpace(message))
                                        {
                                            LORRIRIAAlertDialogFragment dialogFragment = new LORRIRIAAlertDialogFragment(null, message, null);
                                            dialogFragment.Show(ParentFragmentManager, "Add tracker failed");
                                        }
                                    });
                                });
                            }

                        }, HideKeyboard);
                        pinInfoDialog.Show(ParentFragmentManager, "Pin Info Dialog");
                    }
                    else
                        BindTrackerContacts(true, true);
                }
            }
        }
        #endregion

        /// <summary>
        /// Uses the configured policy text, or the string resource when that is empty. Agree runs
        /// the same add, reload and error flow as SaveButtonClicked. Disagree does nothing, so
        /// pending rows stay on screen.
        /// </summary>
        private void ShowParentPrivacyPolicyAndAddContacts(List<string> trackingContacts,string pin)
        {
            string privacyPolicyMessage = GlobalBookerModel.Instance.AppConfiguration?.ParentTrackerPrivacyPolicyMessage?.Clone() as string;
            if (string.IsNullOrWhiteSpace(privacyPolicyMessage))
                privacyPolicyMessage = Resources.GetString(Resource.String.parentTrackerPrivacyPolicyMessage);

            LORRIRIAAlertDialogWithTwoButtons lorririaAlertDialogWithTwoButtons = new LORRIRIAAlertDialogWithTwoButtons(Resources.GetString(Resource.String.parent_tracker_privacy), privacyPolicyMessage, Resources.GetString(Resource.String.agree), Resources.GetString(Resource.String.disagree), () =>
            {
                Activity?.RunOnUiThread(() =>
                {
                    _progressBar.Visibility = ViewStates.Visible;
                });

                GlobalBookerModel.Instance.AddTrackLorlaZaContacts(trackingContacts, pin, (success, message) =>
                {
                    Activity?.RunOnUiThread(() =>
                    {
                        HideKeyboard();
                        BindTrackerContacts(true, true);
                        _progressBar.Visibility = ViewStates.Gone;

                        if (!success && !string.IsNullOrWhiteSpace(message))
                        {
                            LORRIRIAAlertDialogFragment dialogFragment = new LORRIRIAAlertDialogFragment(null, message, null);
                            dialogFragment.Show(ParentFragmentManager, "Add tracker failed");
                        }
                    });
                });
            }, () => { });

            lorririaAlertDialogWithTwoButtons.Show(ParentFragmentManager,"ParentPolicyMessage");
        }

        /// <summary>
        /// Clears focus in the activity and hides the soft keyboard using the fragment root view's
        /// window token.
        /// </summary>
        void HideKeyboard()
        {
            InputMethodManager imm = (InputMethodManager)Activity?.GetSystemService(Context.InputMethodService);
            Activity?.CurrentFocus?.ClearFocus();
            imm.HideSoftInputFromWindow(View.RootView.WindowToken, HideSoftInputFlags.None);
        }

        /// <summary>
        /// Standalone mode clears the whole back stack through FragmentsManager; callback mode
        /// removes only this fragment.
        /// </summary>
        public void OnBackButtonClick()
        {
            if (_addAction == null)
                FragmentsManager.Instance.ClearBackStack((AppCompatActivity)Activity);
            else
                FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, this, true, true);
        }

        /// <summary>
        /// Asks for a PIN, then asks the model to remove the entry by mobile and ID. onDone
        /// receives true only when removal succeeded. Cancelling the PIN dialog rebinds the list
        /// and reports false.
        /// </summary>
        public void RemoveTrackingContact(TrackLorlaZaData trackLorlaZa, System.Action<bool> onDone)
        {
            PinInfoDialog pinInfoDialog = new PinInfoDialog((pin) =>
            {
                Activity?.RunOnUiThread(()=> 
                {
                    _progressBar.Visibility = ViewStates.Visible;
                });

                GlobalBookerModel.Instance.RemoveTrackLorlaZaContacts(trackLorlaZa?.Mobile, trackLorlaZa.ID, pin.ToString(), (success, errorMessage) =>
                {
                    Activity?.RunOnUiThread(()=>
                    {
                        _progressBar.Visibility = ViewStates.Gone;

                        if (success)
                        {
                            // Success reloads saved contacts from the model while keeping pending
                            // rows.
                            BindTrackerContacts(true, false, true);
                            onDone?.Invoke(true);
                        }
                        else
                        {
                            // On failure the list is rebound without reloading, so the adapter
                            // redraws its current data.
                            BindTrackerContacts();
                            onDone?.Invoke(false);

                            // A dialog appears only when the server returned a message. If the
                            // entered PIN differs from the entry's stored PIN, the user is offered
                            // a new PIN by message; otherwise the server message is shown.
                            if (!string.IsNullOrWhiteSpace(errorMessage))
                            {
                                if (pin != trackLorlaZa?.PIN)
                                {
                                    string title = Resources.GetString(Resource.String.invalid_pin);
                                    string message = Resources.GetString(Resource.String.send_pin_to_mobile);
                                    string positiveButtonText = Resources.GetString(Resource.String.ok);
                                    string negativeButtonText = Resources.GetString(Resource.String.cancel);

                                    LORRIRIAAlertDialogWithTwoButtons lorririaAlertDialogWithTwoButtons = new LORRIRIAAlertDialogWithTwoButtons(title, message, positiveButtonText, negativeButtonText, SendPinMessageClicked, () => { });
                                    lorririaAlertDialogWithTwoButtons.Show(ParentFragmentManager, "Send Pin Message Dialog");
                                }
                                else
                                {
                                    LORRIRIAAlertDialogFragment dialogFragment = new LORRIRIAAlertDialogFragment(null, errorMessage, null);
                                    dialogFragment.Show(ParentFragmentManager, "Remove tracker failed");
                                }
                            }
                        }
                    });
                });
            },
            () =>
            {
                BindTrackerContacts();
                onDone?.Invoke(false);
            });
            pinInfoDialog.Show(ParentFragmentManager, "Pin Info Dialog");

            // Local function that captures trackLorlaZa. It asks the model to send a PIN for that
            // entry's ID and shows the returned text when it is not empty.
            void SendPinMessageClicked()
            {
                Activity?.RunOnUiThread(() =>
                {
                    _progressBar.Visibility = ViewStates.Visible;
                });

                GlobalBookerModel.Instance.SendPinForTrackLorlaZaNumber(trackLorlaZa.ID, (sendPinMessage) =>
                {
                    Activity?.RunOnUiThread(() =>
                    {
                        _progressBar.Visibility = ViewStates.Gone;

                        if(!string.IsNullOrWhiteSpace(sendPinMessage))
                            new LORRIRIAAlertDialogFragment(null, sendPinMessage, null).Show(ParentFragmentManager, "Send pin message");
                    });
                });
            }
        }
    }
}
