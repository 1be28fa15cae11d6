using System;
using System.Collections.Generic;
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
using Color = Android.Graphics.Color;
using Fragment = AndroidX.Fragment.App.Fragment;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace NordeRo.GlobalBooker.Fragments
{
    /// <summary>
    /// The promo codes: a code typed in, the payback credit status, the current promotions and
    /// the customer's codes (PromoCodesListAdapter). Done verifies a typed code with the host,
    /// which adds it to the customer's codes. With a callback (the home screen's promo code card)
    /// Done hands back the chosen or verified code; without one (PromoCodesActivity) a verified
    /// code is shown and the list reloads.
    /// </summary>
    public class PromoCodesFragment : Fragment, IBackButton
    {
        private readonly object _selectedPromocode;
        private readonly Action<string, PromoCodesFragment> _callbackAction;
        private readonly CustomerPromocode _freeformPromocode = new CustomerPromocode();

        private RecyclerView _rvPromotionCodes;
        private PromoCodesListAdapter _adapter;
        private ProgressBar _progressBar;

        public PromoCodesFragment()
        {
        }

        /// <summary>
        /// selectedPromocode is the listed code (CurrentPromoCode or CustomerPromocode) shown as
        /// chosen, or null.
        /// </summary>
        public PromoCodesFragment(object selectedPromocode, Action<string, PromoCodesFragment> callbackAction)
        {
            _selectedPromocode = selectedPromocode;
            _callbackAction = callbackAction;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.PromoCodesFragment, null);

            var toolbar = view.FindViewById<Toolbar>(Resource.Id.toolbar);
            toolbar?.SetBackgroundColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.toolbarColor)));
            ((AppCompatActivity)Activity).SetSupportActionBar(toolbar);
            ((AppCompatActivity)Activity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            toolbar.NavigationClick += (sender, args) => OnBackButtonClick();

            _progressBar = view.FindViewById<ProgressBar>(Resource.Id.progressBar);

            _rvPromotionCodes = view.FindViewById<RecyclerView>(Resource.Id.rvPromotionCodes);
            _rvPromotionCodes.SetLayoutManager(new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false));

            view.FindViewById<Button>(Resource.Id.btnDone).Click += (sender, args) => Done();

            LoadPromoCodes();

            return view;
        }

        /// <summary>
        /// The current promotions, then the customer's codes, fresh from the host. Each load gets
        /// a new adapter: its rows are typed by position, so they cannot take a list of another
        /// length.
        /// </summary>
        private void LoadPromoCodes()
        {
            _progressBar.Visibility = ViewStates.Visible;
            GlobalBookerModel.Instance.RetrieveCurrentPromotions(true, currentPromoCodes =>
                GlobalBookerModel.Instance.RetrievePromocodes(true, customerPromoCodes => Activity?.RunOnUiThread(() =>
                {
                    _progressBar.Visibility = ViewStates.Gone;
                    var current = currentPromoCodes ?? new List<CurrentPromoCode>();
                    var customer = customerPromoCodes ?? new List<CustomerPromocode>();
                    var selected = _adapter != null ? _adapter.SelectedPromocode : _selectedPromocode;
                    _adapter = new PromoCodesListAdapter(_freeformPromocode, current, customer, selected, (AppCompatActivity)Activity);
                    _adapter.UpdateDataSet(_freeformPromocode, current, customer, selected);
                    _adapter.PaybackCreditStatusClick += (sender, args) => ShowPaybackCreditStatus();
                    _rvPromotionCodes.SetAdapter(_adapter);
                })));
        }

        private void ShowPaybackCreditStatus()
        {
            GlobalBookerModel.Instance.RetrievePaybackCreditStatus(true, status => Activity?.RunOnUiThread(() =>
            {
                if (!string.IsNullOrWhiteSpace(status))
                    new CreditStatusDialogFragment(status).Show(ParentFragmentManager, "Credit Status Dialog");
            }));
        }

        /// <summary>
        /// A typed code counts when the typed row is chosen, or when nothing is chosen.
        /// </summary>
        private void Done()
        {
            if (_adapter == null)
                return;

            var selected = _adapter.SelectedPromocode;
            if ((selected == null || selected == _freeformPromocode) && !string.IsNullOrWhiteSpace(_freeformPromocode.PromotionCode))
            {
                VerifyPromoCode(_freeformPromocode.PromotionCode.Trim());
                return;
            }

            if (selected is CustomerPromocode promocode && selected != _freeformPromocode)
                _callbackAction?.Invoke(promocode.PromotionCode, this);
        }

        private void VerifyPromoCode(string code)
        {
            _progressBar.Visibility = ViewStates.Visible;
            GlobalBookerModel.Instance.VerifyPromocode(code, (isValid, message) => Activity?.RunOnUiThread(() =>
            {
                _progressBar.Visibility = ViewStates.Gone;
                if (!isValid)
                {
                    MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.promocode),
                        string.IsNullOrWhiteSpace(message) ? Resources.GetString(Resource.String.promocode_verification_failed) : message, Activity);
                    return;
                }

                if (_callbackAction != null)
                {
                    _callbackAction(code, this);
                    return;
                }

                if (!string.IsNullOrWhiteSpace(message))
                    MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.promocode), message, Activity);
                _freeformPromocode.PromotionCode = null;
                LoadPromoCodes();
            }));
        }

        public void OnBackButtonClick()
        {
            FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, this);
        }
    }
}
