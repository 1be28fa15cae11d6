/*
 * Lists the home or roaming host's registered cards from GlobalBookerModel, copied into _cards,
 * which ReloadCards refills after every add, delete or default change. Taps go through
 * OnCardSelected: a picking caller's callback gets the card, otherwise an options dialog leads to
 * SetDefaultCard or RemoveCard. Each model call shows the progress bar and finishes on the UI
 * thread with a reload and, on failure, an alert. The swipe helper is handed this fragment, whose
 * public RemoveCard reports the result through onDone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
using Fragment = AndroidX.Fragment.App.Fragment;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace NordeRo.GlobalBooker.Fragments
{
    /// <summary>
    /// The registered cards of the home or roaming host. With a selection callback a tapped card
    /// is picked for a booking; otherwise a tap offers to make it the default or delete it. A swipe
    /// deletes a card, and Add opens the add-card screen.
    /// </summary>
    public class RegisteredCardsFragment : Fragment, IBackButton
    {
        /// <summary>
        /// True selects HomeCards, false RoamingCards; the same flag goes to SetDefaultCard,
        /// RemoveCard and AddCardFragment, so every action targets the listed host.
        /// </summary>
        private readonly bool _isUseCase;
        /// <summary>
        /// May be null; AddCard then falls back to the host's default gateway.
        /// </summary>
        private readonly PaymentGatewaySettings _paymentGateway;
        /// <summary>
        /// When set, a tap passes the card here instead of opening the options dialog, and a newly
        /// added card is passed here too.
        /// </summary>
        private readonly Action<CreditCardRegistration, RegisteredCardsFragment> _cardRegistration;
        private readonly Action<RegisteredCardsFragment> _onClose;
        /// <summary>
        /// ReloadCards clears and refills this one instance; the adapter is built with it and
        /// IsValidProfileName checks new names against it.
        /// </summary>
        private readonly List<CreditCardRegistration> _cards = new List<CreditCardRegistration>();
        private RegisteredCardsListAdapter _registeredCardsListAdapter;
        private ProgressBar _progressBar;

        /// <summary>
        /// Picks a card for a booking (isUseCase: the home host's cards, else the roaming host's).
        /// </summary>
        public RegisteredCardsFragment(bool isUseCase, PaymentGatewaySettings paymentGateway, Action<CreditCardRegistration, RegisteredCardsFragment> cardRegistration)
        {
            _isUseCase = isUseCase;
            _paymentGateway = paymentGateway;
            _cardRegistration = cardRegistration;
        }

        /// <summary>
        /// Manages the cards; onClose runs on Back.
        /// </summary>
        public RegisteredCardsFragment(bool isUseCase, PaymentGatewaySettings paymentGateway, CreditCardRegistration cardRegistration, Action<RegisteredCardsFragment> onClose)
            : this(isUseCase, paymentGateway, (Action<CreditCardRegistration, RegisteredCardsFragment>)null)
        {
            // The base constructor left _cardRegistration null, so taps open the options dialog
            // and Back runs this callback instead of removing the fragment.
            _onClose = onClose;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.RegisteredCardsFragment, null);

            Toolbar toolbar = view.FindViewById<Toolbar>(Resource.Id.toolbar);
            toolbar?.SetBackgroundColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.toolbarColor)));
            ((AppCompatActivity)Activity).SetSupportActionBar(toolbar);
            ((AppCompatActivity)Activity).SupportActionBar?.SetDisplayHomeAsUpEnabled(true);
            // The toolbar's up arrow takes the same path as the Back key.
            if (toolbar != null)
                toolbar.NavigationClick += (sender, args) => { OnBackButtonClick(); };

            _progressBar = view.FindViewById<ProgressBar>(Resource.Id.progressBar);

            // The adapter does not exist yet, so the null-conditional skips NotifyDataSetChanged
            // here; the adapter is then built on the already-filled list.
            ReloadCards();
            _registeredCardsListAdapter = new RegisteredCardsListAdapter(_cards);
            _registeredCardsListAdapter.CardSelected += (sender, card) => OnCardSelected(card);

            RecyclerView rvCards = view.FindViewById<RecyclerView>(Resource.Id.rvCards);
            var layoutManager = new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false);
            rvCards.SetLayoutManager(layoutManager);
            rvCards.SetAdapter(_registeredCardsListAdapter);
            rvCards.SetItemAnimator(new DefaultItemAnimator());
            // The swipe callback gets the adapter, the root view and this fragment.
            new ItemTouchHelper(new RegisteredCardItemTouchHelperCallback(_registeredCardsListAdapter, view, this)).AttachToRecyclerView(rvCards);

            view.FindViewById<View>(Resource.Id.btnAdd).Click += (sender, args) => AddCard();

            return view;
        }

        /// <summary>
        /// Null when the model has no RegisteredCards or the chosen host's list is null.
        /// </summary>
        private IList<CreditCardRegistration> RegisteredCards()
        {
            RegisteredCards cards = GlobalBookerModel.Instance.RegisteredCards;
            return _isUseCase ? cards?.HomeCards : cards?.RoamingCards;
        }

        private void ReloadCards()
        {
            _cards.Clear();
            // A null list becomes an empty one, so the screen simply shows no cards.
            _cards.AddRange(RegisteredCards() ?? new List<CreditCardRegistration>());
            _registeredCardsListAdapter?.NotifyDataSetChanged();
        }

        private void OnCardSelected(CreditCardRegistration card)
        {
            // Picking mode: the callback gets the card and this fragment, and nothing else happens
            // here.
            if (_cardRegistration != null)
            {
                _cardRegistration(card, this);
                return;
            }

            // The default card cannot be made default again, so that option is hidden for it.
            new CardOptionsDialogFragment(card.IsDefault ? null : (Action)(() => SetDefaultCard(card)), () => RemoveCard(card, null))
                .Show(ParentFragmentManager, "Card Options Dialog");
        }

        private void SetDefaultCard(CreditCardRegistration card)
        {
            // Stays visible until the model's callback hides it.
            ShowProgress(true);
            GlobalBookerModel.Instance.SetDefaultCard(card, _isUseCase, (isSuccess, errorMessage) =>
            {
                // The model answers through a callback, possibly off the UI thread; once the
                // fragment is detached, Activity is null and neither the progress bar nor the list
                // is updated.
                Activity?.RunOnUiThread(() =>
                {
                    ShowProgress(false);
                    // Reloaded on failure as well, so the list always matches the model's current
                    // cards.
                    ReloadCards();
                    if (!isSuccess)
                        new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.set_default_card), errorMessage).Show(ParentFragmentManager, "Default Card Failed Dialog");
                });
            });
        }

        /// <summary>
        /// Removes the card from the host; onDone gets whether that worked.
        /// </summary>
        public void RemoveCard(CreditCardRegistration card, Action<bool> onDone)
        {
            ShowProgress(true);
            GlobalBookerModel.Instance.RemoveCard(card, _isUseCase, (isSuccess, errorMessage) =>
            {
                Activity?.RunOnUiThread(() =>
                {
                    ShowProgress(false);
                    ReloadCards();
                    // onDone runs before any failure dialog is shown.
                    onDone?.Invoke(isSuccess);
                    if (!isSuccess)
                        new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.delete_card), errorMessage).Show(ParentFragmentManager, "Delete Card Failed Dialog");
                });
            });
        }

        /// <summary>
        /// A card added here is picked at once when a card is being picked for a booking.
        /// </summary>
        private void AddCard()
        {
            var model = GlobalBookerModel.Instance;
            // An explicit gateway wins; otherwise the default gateway of HomeServiceDetails or
            // RoamingServiceDetails is used, or null when those details are missing.
            PaymentGatewaySettings paymentGateway = _paymentGateway ?? (_isUseCase ? model.HomeServiceDetails : model.RoamingServiceDetails)?.DefaultPaymentGateway;
            FragmentsManager.Instance.AddFragment((AppCompatActivity)Activity, Resource.Id.frameContainer, new AddCardFragment(paymentGateway, _isUseCase, false, false, (isSuccess, registration, addCardFragment) =>
            {
                // The add-card screen is removed whatever the outcome, and the list is reloaded to
                // include any new card.
                FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, addCardFragment, true, true);
                ReloadCards();
                // Only a successful add that returned a registration is forwarded, and only in
                // picking mode.
                if (isSuccess && registration != null && _cardRegistration != null)
                    _cardRegistration(registration, this);
            }, IsValidProfileName));
        }

        private bool IsValidProfileName(string profileName)
        {
            // Trimmed and case-insensitive, so " Visa " against "visa" counts as taken and returns
            // false; a null name on both sides also matches.
            return !_cards.Any(card => string.Equals(card.CardName?.Trim(), profileName?.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        private void ShowProgress(bool show)
        {
            // Null when the layout has no progress bar, in which case nothing is shown.
            if (_progressBar != null)
                _progressBar.Visibility = show ? ViewStates.Visible : ViewStates.Gone;
        }

        public void OnBackButtonClick()
        {
            // Manage mode leaves closing to the caller; picking mode removes itself through
            // FragmentsManager.
            if (_onClose != null)
                _onClose(this);
            else
                FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, this, true, true);
        }
    }
}
