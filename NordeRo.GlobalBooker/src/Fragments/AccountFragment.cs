/*
 * Edits a working copy of the customer's business account in a list of five rows, each edited in a
 * dialog that writes its value back to the copy. Save runs three model calls in sequence, each
 * started from the previous one's callback: authentication, the server's list of required details,
 * and storage. A failure at any step stops the chain and shows its message. Success hands the
 * stored account to the callback, and the save button is enabled only while an account number is
 * present.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.Adapters;
using NordeRo.GlobalBooker.Fragments.DialogFragments;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;
using NordeRo.GlobalBooker.ResponseData;
using Fragment = AndroidX.Fragment.App.Fragment;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace NordeRo.GlobalBooker.Fragments
{
    /// <summary>
    /// The business account: account number and PIN, user number and PIN, cost centre. Save
    /// authenticates the account, checks the details it requires and stores it; the callback then
    /// gets the stored account. Back closes the screen without a callback.
    /// </summary>
    public class AccountFragment : Fragment, IBackButton
    {
        /// <summary>
        /// Given the saved account and this fragment once storing succeeds; never called on Back or
        /// on a failure.
        /// </summary>
        private readonly Action<AccountDetails, AccountFragment> _onDone;
        /// <summary>
        /// The details being edited: the model's account cloned, or a new empty one when the model
        /// has none or its clone is not an AccountDetails.
        /// </summary>
        private readonly AccountDetails _accountDetails;
        /// <summary>
        /// The rows in display order; the adapter shows one row per entry.
        /// </summary>
        private readonly List<AccountItemType> _accountItems = new List<AccountItemType>
        {
            AccountItemType.AccountNumber, AccountItemType.AccountPin, AccountItemType.UserNumber, AccountItemType.UserPin, AccountItemType.CostCentre
        };
        private AccountDetailsListAdapter _accountDetailsListAdapter;
        private ProgressBar _progressBar;
        private Button _btnSave;

        public AccountFragment(Action<AccountDetails, AccountFragment> onDone)
        {
            _onDone = onDone;
            _accountDetails = GlobalBookerModel.Instance.AccountDetails?.Clone() as AccountDetails ?? new AccountDetails();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.AccountFragment, null);

            Toolbar toolbar = view.FindViewById<Toolbar>(Resource.Id.toolbar);
            toolbar?.SetBackgroundColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.toolbarColor)));
            ((AppCompatActivity)Activity).SetSupportActionBar(toolbar);
            ((AppCompatActivity)Activity).SupportActionBar?.SetDisplayHomeAsUpEnabled(true);
            // The navigation click goes through OnBackButtonClick, so it leaves the same way as
            // the Back button.
            if (toolbar != null)
                toolbar.NavigationClick += (sender, args) => { OnBackButtonClick(); };

            _progressBar = view.FindViewById<ProgressBar>(Resource.Id.progressBar);

            // The adapter is given a way to reach this fragment and EditItem to run when a row is
            // chosen.
            _accountDetailsListAdapter = new AccountDetailsListAdapter(_accountItems, () => this, EditItem);
            RecyclerView rvAccount = view.FindViewById<RecyclerView>(Resource.Id.rvAccount);
            var layoutManager = new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false);
            rvAccount.SetLayoutManager(layoutManager);
            rvAccount.SetAdapter(_accountDetailsListAdapter);
            rvAccount.AddItemDecoration(new DividerItemDecoration(rvAccount.Context, layoutManager.Orientation));

            _btnSave = view.FindViewById<Button>(Resource.Id.btnSave);
            _btnSave.Click += (sender, args) => Save();
            // Sets the button's starting state from the copied details, before any edit.
            EnableSave();

            return view;
        }

        /// <summary>
        /// The value shown in the row of the given item.
        /// </summary>
        public string ItemDescription(AccountItemType accountItem)
        {
            switch (accountItem)
            {
                case AccountItemType.AccountNumber:
                    return _accountDetails.AccountNumber;
                case AccountItemType.AccountPin:
                    return _accountDetails.AccountPIN;
                case AccountItemType.UserNumber:
                    return _accountDetails.UserNumber;
                case AccountItemType.UserPin:
                    return _accountDetails.UserPIN;
                case AccountItemType.CostCentre:
                    return _accountDetails.CostCentreName;
                default:
                    return string.Empty;
            }
        }

        private void EditItem(AccountItemType accountItem)
        {
            int title;
            // Every item not matched above, including CostCentre, takes the cost centre title.
            switch (accountItem)
            {
                case AccountItemType.AccountNumber: title = Resource.String.account_num; break;
                case AccountItemType.AccountPin: title = Resource.String.pin; break;
                case AccountItemType.UserNumber: title = Resource.String.user_num; break;
                case AccountItemType.UserPin: title = Resource.String.user_pin; break;
                default: title = Resource.String.cost_centre; break;
            }

            // The dialog gets two flags: isPin is set for both PINs, and isNumberOnly is set only
            // for the user number.
            bool isPin = accountItem == AccountItemType.AccountPin || accountItem == AccountItemType.UserPin;
            bool isNumberOnly = accountItem == AccountItemType.UserNumber;
            new AccountInfoDialogFragment(Resources.GetString(title), ItemDescription(accountItem), isNumberOnly, isPin, value =>
            {
                // A blank entry clears the field, so EnableSave and HasRequiredDetails treat it as
                // missing, not as whitespace.
                value = string.IsNullOrWhiteSpace(value) ? null : value;
                switch (accountItem)
                {
                    case AccountItemType.AccountNumber: _accountDetails.AccountNumber = value; break;
                    case AccountItemType.AccountPin: _accountDetails.AccountPIN = value; break;
                    case AccountItemType.UserNumber: _accountDetails.UserNumber = value; break;
                    case AccountItemType.UserPin: _accountDetails.UserPIN = value; break;
                    default:
                        // A typed cost centre is a free-form one, which has no identifier.
                        _accountDetails.CostCentreName = value;
                        _accountDetails.CostCentreID = null;
                        break;
                }
                // All rows are refreshed and the save button re-evaluated after each edit.
                _accountDetailsListAdapter.NotifyDataSetChanged();
                EnableSave();
            }, true).Show(ParentFragmentManager, "Account Info Dialog");
        }

        private void EnableSave()
        {
            // Only the account number is needed locally; the other fields are checked in Save
            // against what the server says the account requires.
            _btnSave.Enabled = !string.IsNullOrWhiteSpace(_accountDetails.AccountNumber);
        }

        /// <summary>
        /// Authenticate, then check the required details, then store the account.
        /// </summary>
        private void Save()
        {
            var model = GlobalBookerModel.Instance;
            ShowProgress(true);
            // Progress stays visible until the chain ends in Failed or in the final UI-thread
            // step.
            model.AuthenticateAccount(_accountDetails, (authenticated, authenticationError) =>
            {
                if (!authenticated)
                {
                    Failed(authenticationError);
                    return;
                }

                model.GetRequiredDetailsForAccount(_accountDetails, (requiredDetails, requiredDetailsError) =>
                {
                    // A null response counts as a failure, with the model's message shown.
                    if (requiredDetails == null)
                    {
                        Failed(requiredDetailsError);
                        return;
                    }

                    // Checked only after authentication, because the requirements are fetched per
                    // account.
                    if (!HasRequiredDetails(requiredDetails))
                    {
                        Failed(Resources.GetString(Resource.String.account_details_required));
                        return;
                    }

                    // The server's flags are copied onto the details before they are stored, so
                    // the stored account carries them.
                    _accountDetails.ExternallyVerified = requiredDetails.ExternallyVerified;
                    _accountDetails.RequiresCoPayment = requiredDetails.RequiresCoPayment;
                    _accountDetails.OrderNumberRequired = requiredDetails.OrderNumberRequired;

                    model.UpdateAccountDetails(_accountDetails, (stored, updateError) =>
                    {
                        if (!stored)
                        {
                            Failed(updateError);
                            return;
                        }

                        // Callbacks may arrive off the UI thread; with no activity attached, the
                        // result is dropped silently.
                        Activity?.RunOnUiThread(() =>
                        {
                            ShowProgress(false);
                            // Prefers the model's stored account over the local copy, and hands
                            // the callback a clone of it.
                            _onDone?.Invoke((model.AccountDetails ?? _accountDetails).Clone() as AccountDetails, this);
                        });
                    });
                });
            });
        }

        /// <summary>
        /// A null flag counts as not required. For example, AccountPinRequired true with a blank
        /// PIN gives false, while all flags null gives true.
        /// </summary>
        private bool HasRequiredDetails(GetAccountRequiredDetailsResponseData requiredDetails)
        {
            return !(requiredDetails.AccountPinRequired == true && string.IsNullOrWhiteSpace(_accountDetails.AccountPIN) ||
                     requiredDetails.UserNumberRequired == true && string.IsNullOrWhiteSpace(_accountDetails.UserNumber) ||
                     requiredDetails.UserPinRequired == true && string.IsNullOrWhiteSpace(_accountDetails.UserPIN) ||
                     requiredDetails.CostCentreRequired == true && string.IsNullOrWhiteSpace(_accountDetails.CostCentreName));
        }

        /// <summary>
        /// Runs on the UI thread because it is called from model callbacks; it hides the progress
        /// bar before showing the message under the account title.
        /// </summary>
        private void Failed(string errorMessage)
        {
            Activity?.RunOnUiThread(() =>
            {
                ShowProgress(false);
                new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.account), errorMessage).Show(ParentFragmentManager, "Account Failed Dialog");
            });
        }

        /// <summary>
        /// The bar is null until OnCreateView has run.
        /// </summary>
        private void ShowProgress(bool show)
        {
            if (_progressBar != null)
                _progressBar.Visibility = show ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// Leaves without invoking _onDone, so the edits in the working copy are discarded.
        /// </summary>
        public void OnBackButtonClick()
        {
            FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, this, true, true);
        }
    }
}
