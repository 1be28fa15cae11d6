/*
 * Holds the model's requests for configuration and host details, booking defaults and customer
 * details, service providers, favourites, tracking contacts, cards, split-payment status, nearby
 * cars, platform geocoding and promo codes. Nearly every method follows one pattern: it builds
 * request data (mostly from clones of the caller's objects), picks the home or roaming host, makes
 * the model the request's delegate, attaches OnSuccess and OnFailed handlers and calls
 * Execute(true). Usable replies update model state, either directly, by writing to the realm, or
 * through the Process* helpers, and then reach the caller's callback as a flag, error text or
 * data. RetrieveConfiguration chains RetrieveHostDetails, which sets ServiceHomeURL and
 * ServiceRoamingURL, the addresses the HostHome and HostRoaming requests are meant for. ErrorText
 * supplies every failure message, preferring the server's own text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Networking;
using NordeRo.GlobalBooker.Networking.Account;
using NordeRo.GlobalBooker.Networking.Booking;
using NordeRo.GlobalBooker.Networking.Card;
using NordeRo.GlobalBooker.Networking.Customer;
using NordeRo.GlobalBooker.Networking.Favorites;
using NordeRo.GlobalBooker.Networking.Fleet;
using NordeRo.GlobalBooker.Networking.General;
using NordeRo.GlobalBooker.Networking.Host;
using NordeRo.GlobalBooker.Networking.PromotionCode;
using NordeRo.GlobalBooker.Networking.ServiceProvider;
using NordeRo.GlobalBooker.Networking.Startup;
using NordeRo.GlobalBooker.Networking.TrackLorlaZa;
using NordeRo.GlobalBooker.RequestData;
using NordeRo.GlobalBooker.ResponseData;

namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// Configuration and host details, booking defaults, service providers, favourites, tracking
    /// contacts, cards, customer details, platform geocoding, nearby cars and the promo-code
    /// requests of GlobalBookerModel.PromotionCodes.cs. Each sends one request and processes its
    /// reply as the model's other requests do.
    /// </summary>
    public partial class GlobalBookerModel : IWebAPIRequest
    {
        #region Configuration

        /// <summary>
        /// Loads the app configuration (sending the stamps of the stored one), then the host
        /// details of the home system, which give the home and roaming host addresses and the home
        /// boundary. The callback gets AppConfiguration, which stays null when the configuration
        /// could not be loaded.
        /// </summary>
        public void RetrieveConfiguration(Action<AppConfiguration> callbackAction)
        {
            // A stored configuration, if there is one, supplies the data stamps of the parts
            // already held. When `_appDataRealm` is null or holds no configuration, this is null
            // and every stamp below is null too.
            AppConfiguration storedConfiguration = _appDataRealm?.All<AppConfiguration>().FirstOrDefault();

            // Each stamp is read with `?.`, so a first run sends only AppVersion and null stamps.
            var requestData = new ConfigurationRequestData
            {
                AppVersion = AppVersion,
                DisclaimerDataStamp = storedConfiguration?.DisclaimerDataStamp,
                TermsAndConditionsDataStamp = storedConfiguration?.TermsAndConditionsDataStamp,
                BookingFeaturesDataStamp = storedConfiguration?.BookingFeaturesDataStamp,
                DriverRatingFeedbackOptionsDataStamp = storedConfiguration?.DriverRatingFeedbackOptionsDataStamp,
                DriverRatingPromotionOptionsDataStamp = storedConfiguration?.DriverRatingPromotionOptionsDataStamp,
                RidePayDisplayTextDataStamp = storedConfiguration?.RidePayDisplayTextDataStamp
            };

            // Setting Delegate to this hands the send, retry and reply checks of the request to
            // the model's IWebAPIRequest methods. SendWhenLoggedOut is set the same way in
            // RetrieveHostDetails and in the post-registration defaults load.
            var request = new GetConfigurationRequest(RequestType.Default, requestData) { Delegate = this, SendWhenLoggedOut = true };
            request.OnSuccess += (apiRequest, response) =>
            {
                // A reply counts only when it has the expected type, reports Success and carries
                // ConfigurationResponseData. Any other reply goes to the else branch, which
                // returns the current AppConfiguration unchanged, and that value is null if no
                // configuration was ever loaded.
                if (response is GetConfigurationResponse configurationResponse && configurationResponse.Success &&
                    configurationResponse.Response is ConfigurationResponseData responseData)
                {
                    // On the first load, a new AppConfiguration is built from the reply and added
                    // inside a realm write transaction. Otherwise the object already stored is
                    // updated in place, and UpdateDetails receives the realm so that it can make
                    // its own write.
                    if (storedConfiguration == null)
                    {
                        storedConfiguration = new AppConfiguration(responseData);
                        _appDataRealm.Write(() => { _appDataRealm.Add(storedConfiguration); });
                    }
                    else storedConfiguration.UpdateDetails(responseData, _appDataRealm);

                    // The host addresses are needed by every Host request after login, so the
                    // callback waits for them, whether they arrive or not.
                    RetrieveHostDetails(() =>
                    {
                        // AppConfiguration is assigned only here, after the host step has
                        // finished. A caller that reads it in the callback therefore also finds
                        // the service addresses set, as long as the host reply succeeded.
                        AppConfiguration = storedConfiguration;
                        callbackAction?.Invoke(AppConfiguration);
                    });
                }
                else callbackAction?.Invoke(AppConfiguration);
            };
            // When the request fails, the callback still runs, with whatever AppConfiguration held
            // before.
            request.OnFailed += apiRequest => { callbackAction?.Invoke(AppConfiguration); };
            request.Execute(true);
        }

        /// <summary>
        /// Sets HostDetails, and the service addresses from it, for the home system of the startup
        /// config; doneAction runs after the reply or the failure.
        /// </summary>
        private void RetrieveHostDetails(Action doneAction)
        {
            // As with the configuration, the stored HostDetails supplies its boundary stamp. The
            // request also carries the startup config's home system ID and LastLocation's
            // coordinates.
            HostDetails storedHostDetails = _appDataRealm.All<HostDetails>().FirstOrDefault();

            var requestData = new HostRequestData
            {
                HomeSystemID = AppConfig?.HomeSystemID,
                GEOLocation = new GEOLocation { Latitude = LastLocation.Latitude, Longitude = LastLocation.Longitude },
                HomeSystemBoundariesDataStamp = storedHostDetails?.HomeSystemBoundariesDataStamp
            };

            var request = new GetHostDetailsRequest(RequestType.Default, requestData) { Delegate = this, SendWhenLoggedOut = true };
            request.OnSuccess += (apiRequest, response) =>
            {
                if (response is GetHostDetailsResponse hostDetailsResponse && hostDetailsResponse.Success &&
                    hostDetailsResponse.Response is HostResponseData responseData)
                {
                    // The first host reply is added with Realm.Add's update flag set, so any
                    // existing object with the same primary key is replaced. Later replies update
                    // the stored object through UpdateDetails.
                    if (storedHostDetails == null)
                    {
                        storedHostDetails = new HostDetails(responseData);
                        _appDataRealm.Write(() => { _appDataRealm.Add(storedHostDetails, true); });
                    }
                    else storedHostDetails.UpdateDetails(responseData, _appDataRealm);

                    // The two service addresses are copied out of HostDetails. An unusable reply
                    // skips this block, so any addresses set earlier stay in place.
                    HostDetails = storedHostDetails;
                    ServiceHomeURL = HostDetails.HomeURL;
                    ServiceRoamingURL = HostDetails.RoamingURL;
                }

                doneAction();
            };
            request.OnFailed += apiRequest => { doneAction(); };
            request.Execute(true);
        }

        #endregion

        #region Booking defaults and customer details

        /// <summary>
        /// Loads the booking defaults of one host into HomeBookingDefaults or
        /// RoamingBookingDefaults. There is no callback, and an unusable reply or a failure leaves
        /// both values as they were.
        /// </summary>
        public void RetrieveBookingDefaults(bool isHome)
        {
            var request = new GetBookingDefaultsRequest(isHome ? RequestType.HostHome : RequestType.HostRoaming) { Delegate = this };
            request.OnSuccess += (apiRequest, response) =>
            {
                if (response is GetBookingDefaultsResponse defaultsResponse && defaultsResponse.Success &&
                    defaultsResponse.Response is BookingDefaultsResponseData responseData)
                {
                    if (isHome) HomeBookingDefaults = responseData.BookingDefaults;
                    else RoamingBookingDefaults = responseData.BookingDefaults;
                }
            };
            request.OnFailed += apiRequest => { };
            request.Execute(true);
        }

        /// <summary>
        /// After registration: loads the home defaults, then applies the payment method and tip
        /// chosen while registering (UpdatedPaymentMethodAfterRegister/UpdatedTipAfterRegister).
        /// The callback gets whether the defaults were changed that way.
        /// </summary>
        public void RetrieveBookingDefaults(Action<bool> callbackAction)
        {
            // After registration, the defaults always come from the home host, and the request is
            // flagged SendWhenLoggedOut.
            var request = new GetBookingDefaultsRequest(RequestType.HostHome) { Delegate = this, SendWhenLoggedOut = true };
            request.OnSuccess += (apiRequest, response) =>
            {
                // An unusable reply does not stop the flow: HomeBookingDefaults keeps its earlier
                // value, and the steps below use that value.
                if (response is GetBookingDefaultsResponse defaultsResponse && defaultsResponse.Success &&
                    defaultsResponse.Response is BookingDefaultsResponseData responseData)
                    HomeBookingDefaults = responseData.BookingDefaults;

                if (!UpdateDefaultPaymentMethodAfterRegister || HomeBookingDefaults == null)
                {
                    callbackAction?.Invoke(false);
                    return;
                }

                // Edits are made on a clone, so HomeBookingDefaults changes only when
                // ChangeDefaults succeeds. For example, with UpdateToNewPaymentMethod = Card and a
                // blank RegistrationDefaultTip, only PaymentMethod is replaced and TipID keeps its
                // loaded value.
                var defaults = HomeBookingDefaults.Clone() as CustomerBookingDefaults;
                if (UpdateToNewPaymentMethod != BookingPaymentMethod.None)
                    defaults.PaymentMethod = UpdateToNewPaymentMethod;
                if (!string.IsNullOrWhiteSpace(RegistrationDefaultTip))
                    defaults.TipID = RegistrationDefaultTip;

                // The pending choices are cleared before ChangeDefaults is sent, so they are
                // applied at most once, even if that request then fails.
                UpdateDefaultPaymentMethodAfterRegister = false;
                UpdateToNewPaymentMethod = BookingPaymentMethod.None;
                RegistrationDefaultTip = null;

                // A null account is passed, so AccountDetails is left alone. A null or blank error
                // text from ChangeDefaults becomes true in the callback, and any other text
                // becomes false.
                ChangeDefaults(defaults, null, true, errorMessage => callbackAction?.Invoke(string.IsNullOrWhiteSpace(errorMessage)));
            };
            request.OnFailed += apiRequest => { callbackAction?.Invoke(false); };
            request.Execute(true);
        }

        /// <summary>
        /// Stores new booking defaults (with the account, when given) on the home or roaming host.
        /// The callback gets null on success, otherwise the error text.
        /// </summary>
        public void ChangeDefaults(CustomerBookingDefaults bookingDefaults, AccountDetails accountDetails, bool isHome, Action<string> callbackAction)
        {
            // The request carries clones of the caller's defaults and account. Either one may be
            // null, and then it is sent as null.
            var requestData = new ChangeDefaultsRequestData
            {
                BookingDefaults = bookingDefaults?.Clone() as CustomerBookingDefaults,
                Account = accountDetails?.Clone() as AccountDetails
            };

            var request = new ChangeDefaultsRequest(isHome ? RequestType.HostHome : RequestType.HostRoaming, requestData) { Delegate = this };
            request.OnSuccess += (apiRequest, response) =>
            {
                if (response is ChangeDefaultsResponse && response.Success)
                {
                    // The defaults returned by the server are preferred. If the reply carries
                    // none, the copy that was sent is stored instead, so a successful change
                    // always updates the side chosen by isHome.
                    var storedDefaults = (response.Response as BookingDefaultsResponseData)?.BookingDefaults ?? requestData.BookingDefaults;
                    if (isHome) HomeBookingDefaults = storedDefaults;
                    else RoamingBookingDefaults = storedDefaults;

                    // AccountDetails is replaced only when an account was passed in. The clone
                    // uses MemberwiseClone, which is enough here because every AccountDetails
                    // member is a string, a nullable bool or an int.
                    if (accountDetails != null)
                        AccountDetails = accountDetails.Clone() as AccountDetails;

                    callbackAction?.Invoke(null);
                }
                else callbackAction?.Invoke(ErrorText(response, Resource.String.failed_to_update_defaults));
            };
            request.OnFailed += apiRequest =>
            {
                // A failed request has no response to read, so the resource text is used directly
                // instead of going through ErrorText.
                callbackAction?.Invoke(Application.Context.Resources.GetString(Resource.String.failed_to_update_defaults));
            };
            request.Execute(true);
        }

        /// <summary>
        /// Stores the customer's profile and notification settings; the stored customer replaces
        /// the local one.
        /// </summary>
        public void ChangeDetails(CustomerDetailsMain customerDetails, CustomerSettings customerSettings, Action<bool, string> callbackAction)
        {
            // The customer and the settings are sent as clones, and each is null when the caller
            // passes null.
            var requestData = new ChangeDetailsRequestData
            {
                Customer = customerDetails?.Clone() as CustomerDetailsMain,
                Settings = customerSettings?.Clone() as CustomerSettings
            };

            var request = new ChangeDetailsRequest(RequestType.Default, requestData) { Delegate = this };
            request.OnSuccess += (apiRequest, response) =>
            {
                if (response is ChangeDetailsResponse && response.Success)
                {
                    // The local Customer is updated only when the reply carries a customer and a
                    // local Customer exists. Success is reported even when neither is true.
                    if (response.Response is ChangeDetailsResponseData responseData && responseData.Customer != null && Customer != null)
                        Customer.Update(responseData.Customer, _appDataRealm);

                    callbackAction?.Invoke(true, null);
                }
                else callbackAction?.Invoke(false, ErrorText(response, Resource.String.profile_update_failed));
            };
            request.OnFailed += apiRequest =>
            {
                callbackAction?.Invoke(false, Application.Context.Resources.GetString(Resource.String.profile_update_failed));
            };
            request.Execute(true);
        }

        /// <summary>
        /// Stores the business account details; the callback gets whether that worked and the
        /// error text.
        /// </summary>
        public void UpdateAccountDetails(AccountDetails accountDetails, Action<bool, string> callbackAction)
        {
            // Only the account is sent, as a clone of the caller's object.
            var requestData = new UpdateAccountDetailsRequestData { Account = accountDetails?.Clone() as AccountDetails };

            var request = new UpdateAccountDetailsRequest(RequestType.Default, requestData) { Delegate = this };
            request.OnSuccess += (apiRequest, response) =>
            {
                if (response is UpdateAccountDetailsResponse && response.Success)
                {
                    // The server's account is preferred, then the account that was sent, and the
                    // chosen one is cloned again. If both are null, AccountDetails becomes null.
                    AccountDetails = ((response.Response as UpdateAccountDetailsResponseData)?.Account ?? requestData.Account)?.Clone() as AccountDetails;
                    callbackAction?.Invoke(true, null);
                }
                else callbackAction?.Invoke(false, ErrorText(response, Resource.String.failed_to_update_account));
            };
            request.OnFailed += apiRequest =>
            {
                callbackAction?.Invoke(false, Application.Context.Resources.GetString(Resource.String.failed_to_update_account));
            };
            request.Execute(true);
        }

        #endregion

        #region Service providers

        /// <summary>
        /// Loads the home or roaming service providers into ServiceProviderDetails and raises
        /// OnServiceProviderUpdated with the list for the current position.
        /// </summary>
        public void GetServiceProviderDetails(bool isHome)
        {
            // On first use, the details are loaded from the realm. The stored object keeps
            // separate home and roaming stamps, and isHome picks which one is sent.
            if (ServiceProviderDetails == null)
                ServiceProviderDetails = _appDataRealm.All<ServiceProviderDetail>().FirstOrDefault();

            var requestData = new DataStampedRequest
            {
                DataStamp = isHome ? ServiceProviderDetails?.HomeDataStamp : ServiceProviderDetails?.RoamingDataStamp
            };

            var request = new GetServiceProviderDetailsRequest(isHome ? RequestType.HostHome : RequestType.HostRoaming, requestData) { Delegate = this };
            request.OnSuccess += (apiRequest, response) =>
            {
                if (response is GetServiceProviderDetailsResponse && response.Success &&
                    response.Response is GetServiceProviderDetailsResponseData responseData)
                {
                    // The first reply creates and stores a ServiceProviderDetail for the side
                    // given by isHome. Later replies are merged into the stored object through
                    // Update, which receives the realm and the side.
                    if (ServiceProviderDetails == null)
                    {
                        ServiceProviderDetails = new ServiceProviderDetail(responseData, isHome);
                        _appDataRealm.Write(() => { _appDataRealm.Add(ServiceProviderDetails); });
                    }
                    else ServiceProviderDetails.Update(responseData, _appDataRealm, isHome);

                    OnServiceProviderUpdated?.Invoke(this, ServiceProviderDetail);
                }
            };
            request.OnFailed += apiRequest => { };
            request.Execute(true);
        }

        #endregion

        #region Favourites

        public void RetrieveFavorites(bool isHome)
        {
            // On first use, the favourites come from storage under FavoriteLocations with
            // isGlobalValue false, so they are read from the customer's values rather than the
            // global ones. The home or roaming stamp is then sent.
            if (FavoriteLocations == null)
                FavoriteLocations = LORRIRIAStorageManager.Instance.Get<FavoriteLocations>(StorageKeys.FavoriteLocations, false);

            var requestData = new DataStampedRequest
            {
                DataStamp = isHome ? FavoriteLocations?.HomeFavoriteDataStamp : FavoriteLocations?.RoamingFavoriteDataStamp
            };

            var request = new GetFavoritesRequest(isHome ? RequestType.HostHome : RequestType.HostRoaming, requestData) { Delegate = this };
            request.OnSuccess += (apiRequest, response) =>
            {
                if (response is GetFavoritesResponse && response.Success &&
                    response.Response is DataStampedResponse<List<FavoriteLocation>> favorites)
                    ProcessFavorites(favorites, isHome);
            };
            request.OnFailed += apiRequest => { };
            request.Execute(true);
        }

        /// <summary>
        /// Adds a favourite on the host of its position; the callback gets whether it was added
        /// and the error text.
        /// </summary>
        public void AddFavorite(FavoriteLocation favorite, Action<bool, string> callbackAction)
        {
            // The host is chosen by the favourite's own position through IsHomeLocation, so a
            // favourite inside the home area goes to HostHome and any other goes to HostRoaming.
            bool isHome = IsHomeLocation(favorite?.Address?.GEOLocation);
            var requestData = new FavoriteRequestData { Favorite = favorite?.Clone() as FavoriteLocation };

            var request = new AddFavoriteRequest(isHome ? RequestType.HostHome : RequestType.HostRoaming, requestData) { Delegate = this };
            request.OnSuccess += (apiRequest, response) =>
            {
                // Add, update and delete replies all carry a data-stamped favourites list, which
                // is handed to ProcessFavorites, so local favourites are refreshed after each
                // change.
                if (response is AddFavoriteResponse && response.Success &&
                    response.Response is DataStampedResponse<List<FavoriteLocation>> favorites)
                {
                    ProcessFavorites(favorites, isHome);
                    callbackAction?.Invoke(true, null);
                }
                else callbackAction?.Invoke(false, ErrorText(response, Resource.String.failed_to_add_favourite));
            };
            request.OnFailed += apiRequest =>
            {
                callbackAction?.Invoke(false, Application.Context.Resources.GetString(Resource.String.failed_to_add_favourite));
            };
            request.Execute(true);
        }

        /// <summary>
        /// Changes a favourite on the host of its position; the callback gets null on success,
        /// otherwise the error text.
        /// </summary>
        public void UpdateFavorite(FavoriteLocation favorite, Action<string> callbackAction)
        {
            // The host is chosen by position, as in AddFavorite. Unlike the add and delete
            // methods, the callback here gets only a string, which is null on success.
            bool isHome = IsHomeLocation(favorite?.Address?.GEOLocation);
            var requestData = new FavoriteRequestData { Favorite = favorite?.Clone() as FavoriteLocation };

            var request = new UpdateFavoriteRequest(isHome ? RequestType.HostHome : RequestType.HostRoaming, requestData) { Delegate = this };
            request.OnSuccess += (apiRequest, response) =>
            {
                if (response is UpdateFavoriteResponse && response.Success &&
                    response.Response is DataStampedResponse<List<FavoriteLocation>> favorites)
                {
                    ProcessFavorites(favorites, isHome);
                    callbackAction?.Invoke(null);
                }
                else callbackAction?.Invoke(ErrorText(response, Resource.String.failed_to_update_favourite));
            };
            request.OnFailed += apiRequest =>
            {
                callbackAction?.Invoke(Application.Context.Resources.GetString(Resource.String.failed_to_update_favourite));
            };
            request.Execute(true);
        }

        /// <summary>
        /// Only the identifier is sent, so there is no position to choose a host from, and the
        /// caller passes isHome.
        /// </summary>
        public void DeleteFavorite(string identifier, bool isHome, Action<bool, string> callbackAction)
        {
            var requestData = new DeleteFavoriteRequestData { Identifier = identifier };

            var request = new DeleteFavoriteRequest(isHome ? RequestType.HostHome : RequestType.HostRoaming, requestData) { Delegate = this };
            request.OnSuccess += (apiRequest, response) =>
            {
                if (response is DeleteFavoriteResponse && response.Success &&
                    response.Response is DataStampedResponse<List<FavoriteLocation>> favorites)
                {
                    ProcessFavorites(favorites, isHome);
                    callbackAction?.Invoke(true, null);
                }
                else callbackAction?.Invoke(false, ErrorText(response, Resource.String.failed_to_delete_favourite));
            };
            request.OnFailed += apiRequest =>
            {
                callbackAction?.Invoke(false, Application.Context.Resources.GetString(Resource.String.failed_to_delete_favourite));
            };
            request.Execute(true);
        }

        #endregion

        #region Tracking contacts

        public void RetrieveTrackLorlaZaContacts()
        {
            // On first use, the contacts are read from storage under the TrackLorlaZaNumbers key,
            // and their stamp is sent. All four tracking-contact requests go to the home host.
            if (TrackLorlaZaContacts == null)
                TrackLorlaZaContacts = LORRIRIAStorageManager.Instance.Get<TrackLorlaZaContacts>(StorageKeys.TrackLorlaZaNumbers, false);

            var requestData = new DataStampedRequest { DataStamp = TrackLorlaZaContacts?.DataStamp };

            var request = new GetTrackLorlaZaContactsRequest(RequestType.HostHome, requestData) { Delegate = this };
            request.OnSuccess += (apiRequest, response) =>
            {
                if (response is GetTrackLorlaZaContactsResponse && response.Success &&
                    response.Response is DataStampedResponse<List<TrackLorlaZaData>> contacts)
                    ProcessTrackLorlaZaContacts(contacts);
            };
            request.OnFailed += apiRequest => { };
            request.Execute(true);
        }

        /// <summary>
        /// Adds numbers that may follow the customer's rides, guarded by the PIN.
        /// </summary>
        public void AddTrackLorlaZaContacts(List<string> mobileNumbers, string pin, Action<bool, string> callbackAction)
        {
            // ToList copies the numbers into a new list before sending, and a null list is sent as
            // null.
            var requestData = new TrackLorlaZaContactsRequestData { MobileNumbers = mobileNumbers?.ToList(), PIN = pin };

            var request = new AddTrackLorlaZaContactsRequest(RequestType.HostHome, requestData) { Delegate = this };
            request.OnSuccess += (apiRequest, response) =>
            {
                if (response is AddTrackLorlaZaContactsResponse && response.Success &&
                    response.Response is DataStampedResponse<List<TrackLorlaZaData>> contacts)
                {
                    ProcessTrackLorlaZaContacts(contacts);
                    callbackAction?.Invoke(true, null);
                }
                else callbackAction?.Invoke(false, ErrorText(response, Resource.String.failed_to_add_trackmytaxinumbers));
            };
            request.OnFailed += apiRequest =>
            {
                callbackAction?.Invoke(false, Application.Context.Resources.GetString(Resource.String.failed_to_add_trackmytaxinumbers));
            };
            request.Execute(true);
        }

        /// <summary>
        /// Removes one following number; the PIN must be the one of that number.
        /// </summary>
        public void RemoveTrackLorlaZaContacts(string mobile, int id, string pin, Action<bool, string> callbackAction)
        {
            // The number, its ID and the PIN are all sent. A usable reply's contact list replaces
            // the local one through ProcessTrackLorlaZaContacts.
            var requestData = new RemoveTrackLorlaZaContactRequestData { Mobile = mobile, ID = id, PIN = pin };

            var request = new RemoveTrackLorlaZaContactRequest(RequestType.HostHome, requestData) { Delegate = this };
            request.OnSuccess += (apiRequest, response) =>
            {
                if (response is RemoveTrackLorlaZaContactResponse && response.Success &&
                    response.Response is DataStampedResponse<List<TrackLorlaZaData>> contacts)
                {
                    ProcessTrackLorlaZaContacts(contacts);
                    callbackAction?.Invoke(true, null);
                }
                else callbackAction?.Invoke(false, ErrorText(response, Resource.String.failed_to_remove_trackmytaxinumbers));
            };
            request.OnFailed += apiRequest =>
            {
                callbackAction?.Invoke(false, Application.Context.Resources.GetString(Resource.String.failed_to_remove_trackmytaxinumbers));
            };
            request.Execute(true);
        }

        /// <summary>
        /// Has the PIN of a following number texted to it; the callback gets the message to show.
        /// </summary>
        public void SendPinForTrackLorlaZaNumber(int id, Action<string> callbackAction)
        {
            // Success and failure both reach the callback as one string to show. On success it is
            // the server's message, which is null if the reply carries no
            // TrackLorlaZaPinResponseData.
            var request = new SendTrackLorlaZaPinRequest(RequestType.HostHome, new SendTrackLorlaZaPinRequestData { ID = id }) { Delegate = this };
            request.OnSuccess += (apiRequest, response) =>
            {
                if (response is SendTrackLorlaZaPinResponse && response.Success)
                    callbackAction?.Invoke((response.Response as TrackLorlaZaPinResponseData)?.Message);
                else callbackAction?.Invoke(ErrorText(response, Resource.String.unable_to_process_request));
            };
            request.OnFailed += apiRequest =>
            {
                callbackAction?.Invoke(Application.Context.Resources.GetString(Resource.String.unable_to_process_request));
            };
            request.Execute(true);
        }

        #endregion

        #region Cards

        public void RetrieveCards(bool isHome)
        {
            // No data stamp is sent, and a usable reply goes to ProcessCards with its side.
            var request = new GetCreditCardsRequest(isHome ? RequestType.HostHome : RequestType.HostRoaming) { Delegate = this };
            request.OnSuccess += (apiRequest, response) =>
            {
                if (response is GetCreditCardsResponse && response.Success &&
                    response.Response is GetCreditCardsResponseData cards)
                    ProcessCards(cards, isHome);
            };
            request.OnFailed += apiRequest => { };
            request.Execute(true);
        }

        /// <summary>
        /// Registers a card the gateway has tokenised. The callback gets the registered cards of
        /// that host, or the error text.
        /// </summary>
        public void AddCard(CreditCardRegistration registration, CreditCardDetails cardDetails, bool isHome,
            Action<IList<CreditCardRegistration>, string> callbackAction)
        {
            // The registration is sent as a clone, and cardDetails is sent as the caller passed
            // it.
            var requestData = new AddCreditCardRequestData
            {
                Card = registration?.Clone() as CreditCardRegistration,
                CardDetails = cardDetails
            };

            var request = new AddCreditCardRequest(isHome ? RequestType.HostHome : RequestType.HostRoaming, requestData) { Delegate = this };
            request.OnSuccess += (apiRequest, response) =>
            {
                if (response is AddCreditCardResponse && response.Success &&
                    response.Response is AddRegisteredCreditCardResponseData cards)
                {
                    ProcessCards(cards, isHome);
                    // After ProcessCards has taken in the reply, the callback gets that side's
                    // list from RegisteredCards. Any unusable reply or failure gives null together
                    // with the error text.
                    callbackAction?.Invoke(isHome ? RegisteredCards?.HomeCards : RegisteredCards?.RoamingCards, null);
                }
                else callbackAction?.Invoke(null, ErrorText(response, Resource.String.card_registration_failed));
            };
            request.OnFailed += apiRequest =>
            {
                callbackAction?.Invoke(null, Application.Context.Resources.GetString(Resource.String.card_registration_failed));
            };
            request.Execute(true);
        }

        /// <summary>
        /// Removes a registered card (RegisteredCardsFragment); the callback gets whether that
        /// worked and the error text.
        /// </summary>
        public void RemoveCard(CreditCardRegistration card, bool isHome, Action<bool, string> callbackAction)
        {
            // Only the card's identifier is sent, and a null card sends a null identifier.
            var requestData = new RemoveCreditCardRequestData { Identifier = card?.Identifier };

            var request = new RemoveCreditCardRequest(isHome ? RequestType.HostHome : RequestType.HostRoaming, requestData) { Delegate = this };
            request.OnSuccess += (apiRequest, response) =>
            {
                if (response is RemoveCreditCardResponse && response.Success &&
                    response.Response is RemoveCreditCardResponseData cards)
                {
                    ProcessCards(cards, isHome);
                    callbackAction?.Invoke(true, null);
                }
                else callbackAction?.Invoke(false, ErrorText(response, Resource.String.card_remove_failed));
            };
            request.OnFailed += apiRequest =>
            {
                callbackAction?.Invoke(false, Application.Context.Resources.GetString(Resource.String.card_remove_failed));
            };
            request.Execute(true);
        }

        /// <summary>
        /// Makes a registered card the default one (RegisteredCardsFragment); the callback gets
        /// whether that worked and the error text.
        /// </summary>
        public void SetDefaultCard(CreditCardRegistration card, bool isHome, Action<bool, string> callbackAction)
        {
            // The clone is flagged IsDefault, so the caller's card object is not changed. The
            // local cards change only through ProcessCards, once the reply is usable. A null card
            // sends a null Card.
            var defaultCard = card?.Clone() as CreditCardRegistration;
            if (defaultCard != null)
                defaultCard.IsDefault = true;
            var requestData = new UpdateCreditCardRequestData { Card = defaultCard };

            var request = new UpdateCreditCardRequest(isHome ? RequestType.HostHome : RequestType.HostRoaming, requestData) { Delegate = this };
            request.OnSuccess += (apiRequest, response) =>
            {
                if (response is UpdateCreditCardResponse && response.Success &&
                    response.Response is UpdateCreditCardResponseData cards)
                {
                    ProcessCards(cards, isHome);
                    callbackAction?.Invoke(true, null);
                }
                else callbackAction?.Invoke(false, ErrorText(response, Resource.String.card_update_failed));
            };
            request.OnFailed += apiRequest =>
            {
                callbackAction?.Invoke(false, Application.Context.Resources.GetString(Resource.String.card_update_failed));
            };
            request.Execute(true);
        }

        #endregion

        #region Bookings

        /// <summary>
        /// For a completed split-payment booking (split when booked or since, by its status), asks
        /// whether every share is paid and then raises
        /// OnSplitPaymentBookingComplete with the server's title and text.
        /// </summary>
        private void CheckPaymentStatusForBooking(Booking booking)
        {
            // The payment check runs only for a completed split booking. For example,
            // IsSplitPayment false, BookingStatus.IsSplitPayment true and Status Completed lets it
            // go on. The same booking with Status Pending, or with a null booking, returns here.
            if (booking == null || !(booking.IsSplitPayment || booking.BookingStatus?.IsSplitPayment == true) || booking.Status != DispatchStatus.Completed)
                return;

            var requestData = new PaymentStatusRequestData { Identifier = booking.Identifier?.Clone() as BookingIdentifier };

            // The host comes from the booking identifier's IsRoaming flag, and a null identifier
            // goes to HostHome.
            var request = new GetPaymentStatusRequest(booking.Identifier?.IsRoaming == true ? RequestType.HostRoaming : RequestType.HostHome, requestData) { Delegate = this };
            request.OnSuccess += (apiRequest, response) =>
            {
                // The event is raised only when the server says PaymentCompleted. An unpaid share,
                // an unusable reply or a failure raises nothing.
                if (response is GetPaymentStatusResponse && response.Success &&
                    response.Response is PaymentStatusResponseData status && status.PaymentCompleted)
                    OnSplitPaymentBookingComplete?.Invoke(this, new SplitPaymentMessage { Title = status.Title, Detail = status.Detail });
            };
            request.OnFailed += apiRequest => { };
            request.Execute(true);
        }

        /// <summary>
        /// Whether a position is serviced and the free cars near it (of the fleet and car type
        /// when given); the callback gets null when the request fails.
        /// </summary>
        public void RetrieveNearestVehicles(GEOLocation location, string fleetID, string carTypeID, Action<GetNearbyVehiclesResponseData> callbackAction)
        {
            // The position is cloned, and a null fleet or car type ID is passed through unchanged.
            var requestData = new GetNearbyVehiclesRequestData
            {
                GEOLocation = location?.Clone() as GEOLocation,
                FleetID = fleetID,
                CarTypeID = carTypeID
            };

            // The host is chosen by the position being queried, so a point outside the home area
            // is asked of the roaming host.
            var request = new GetNearbyVehiclesRequest(IsHomeLocation(location) ? RequestType.HostHome : RequestType.HostRoaming, requestData) { Delegate = this };
            request.OnSuccess += (apiRequest, response) =>
            {
                // An unsuccessful reply also gives null, so the callback cannot tell it apart from
                // a failed request.
                callbackAction?.Invoke(response is GetNearbyVehiclesResponse && response.Success
                    ? response.Response as GetNearbyVehiclesResponseData
                    : null);
            };
            request.OnFailed += apiRequest => { callbackAction?.Invoke(null); };
            request.Execute(true);
        }

        /// <summary>Set by no server reply in this app; null means split bookings are off.</summary>
        public ZoneSettings ZoneSettings { get; set; }

        /// <summary>The later-pickup schedule chosen; null means a specific date.</summary>
        public PickupLaterSchedule BookingPickupLaterSchedule { get; set; }

        /// <summary>
        /// The model holds one geocoder, created with it and never replaced.
        /// </summary>
        public PointInfoGeocoder Geocoder { get; } = new PointInfoGeocoder();

        #endregion

        #region Platform geocoding (LORRIRIAGeocodeAddressService)

        public void GetLORRIRIAAddressForGeoLocation(GEOLocation location, Action<Address> callbackAction)
        {
            // Like the other platform geocoding calls here, this goes to the home host whatever
            // the position. The callback gets null when there is no usable reply.
            var requestData = new GeoLocationRequestData { GEOLocation = location?.Clone() as GEOLocation };

            var request = new GetAddressForGeoLocationRequest(RequestType.HostHome, requestData) { Delegate = this };
            request.OnSuccess += (apiRequest, response) =>
            {
                callbackAction?.Invoke(response is GetAddressForGeoLocationResponse && response.Success
                    ? (response.Response as AddressResponseData)?.Address
                    : null);
            };
            request.OnFailed += apiRequest => { callbackAction?.Invoke(null); };
            request.Execute(true);
        }

        /// <summary>Addresses matching typed text; an empty list when there are none or on failure.</summary>
        public void RetrieveAddress(string searchText, LocationType locationType, Action<List<Address>> callbackAction)
        {
            var requestData = new SearchAddressRequestData { SearchText = searchText, LocationType = locationType };

            var request = new SearchAddressRequest(RequestType.HostHome, requestData) { Delegate = this };
            request.OnSuccess += (apiRequest, response) =>
            {
                // The `??` turns a missing list, an unsuccessful reply or a null Addresses into an
                // empty list, so the callback never receives null.
                callbackAction?.Invoke((response is SearchAddressResponse && response.Success
                    ? (response.Response as AddressListResponseData)?.Addresses
                    : null) ?? new List<Address>());
            };
            request.OnFailed += apiRequest => { callbackAction?.Invoke(new List<Address>()); };
            request.Execute(true);
        }

        public void GetGeoLocationForLORRIRIAPlaceId(string placeId, Action<Address> callbackAction)
        {
            // The place ID is sent to the home host, and the callback gets the resolved address or
            // null.
            var request = new GetAddressForPlaceIDRequest(RequestType.HostHome, new PlaceIDRequestData { PlaceID = placeId }) { Delegate = this };
            request.OnSuccess += (apiRequest, response) =>
            {
                callbackAction?.Invoke(response is GetAddressForPlaceIDResponse && response.Success
                    ? (response.Response as AddressResponseData)?.Address
                    : null);
            };
            request.OnFailed += apiRequest => { callbackAction?.Invoke(null); };
            request.Execute(true);
        }

        #endregion

        #region Promotion code requests

        private void RequestGetActivePromoCodes(WebAPIRequest.Priority priority, Action<WebAPIRequest, WebAPIResponse> onSuccess, Action<WebAPIRequest> onFailed)
        {
            // On first use, the promo codes come from the customer realm, and `?.` copes with no
            // realm or no entry. Unlike the methods above, the caller's handlers are assigned as
            // the request's OnSuccess and OnFailed, so reply handling lives with the caller.
            CustomerPromoCodes = CustomerPromoCodes ?? _customerRealm?.All<CustomerPromoCodes>()?.FirstOrDefault();
            var requestData = new DataStampedRequest { DataStamp = CustomerPromoCodes?.CustomerPromocodesDataStamp };
            new GetActivePromoCodesRequest(RequestType.HostHome, requestData) { Delegate = this, OnSuccess = onSuccess, OnFailed = onFailed }.Execute(true);
        }

        private void RequestGetPaybackCreditStatus(WebAPIRequest.Priority priority, Action<WebAPIRequest, WebAPIResponse> onSuccess, Action<WebAPIRequest> onFailed)
        {
            // This follows the same pattern for payback credit: it loads from the customer realm
            // once, sends the stored stamp, and leaves the reply to the caller's handlers.
            PaybackCredit = PaybackCredit ?? _customerRealm?.All<PaybackCredit>()?.FirstOrDefault();
            var requestData = new DataStampedRequest { DataStamp = PaybackCredit?.DataStamp };
            new GetPaybackCreditStatusRequest(RequestType.HostHome, requestData) { Delegate = this, OnSuccess = onSuccess, OnFailed = onFailed }.Execute(true);
        }

        private void RequestGetActiveBookingPromoCodes(WebAPIRequest.Priority priority, Action<WebAPIRequest, WebAPIResponse> onSuccess, Action<WebAPIRequest> onFailed)
        {
            // This is the same pattern again, using the stamp of the current booking promotions.
            ActiveBookingPromoCodes = ActiveBookingPromoCodes ?? _customerRealm?.All<ActiveBookingPromoCodes>()?.FirstOrDefault();
            var requestData = new DataStampedRequest { DataStamp = ActiveBookingPromoCodes?.CurrentPromotionsDataStamp };
            new GetActiveBookingPromoCodesRequest(RequestType.HostHome, requestData) { Delegate = this, OnSuccess = onSuccess, OnFailed = onFailed }.Execute(true);
        }

        private void RequestGetPromotionCampaignDetails(bool isHome, WebAPIRequest.Priority priority, Action<WebAPIRequest, WebAPIResponse> onSuccess, Action<WebAPIRequest> onFailed)
        {
            // The campaign keeps separate home and roaming stamps. The request also carries
            // LastLocation's coordinates, and the host is picked by isHome.
            PromotionCampaign = PromotionCampaign ?? _customerRealm?.All<PromotionCampaign>()?.FirstOrDefault();
            var requestData = new GetPromotionCampaignDetailsRequestData
            {
                DataStamp = isHome ? PromotionCampaign?.HomeDataStamp : PromotionCampaign?.RoamingDataStamp,
                GEOLocation = new GEOLocation { Latitude = LastLocation.Latitude, Longitude = LastLocation.Longitude }
            };
            new GetPromotionCampaignDetailsRequest(isHome ? RequestType.HostHome : RequestType.HostRoaming, requestData) { Delegate = this, OnSuccess = onSuccess, OnFailed = onFailed }.Execute(true);
        }

        #endregion

        /// <summary>The server's error text, else the given resource text.</summary>
        private static string ErrorText(WebAPIResponse response, int defaultTextId)
        {
            // A null response, or a server message that is empty or whitespace, falls back to the
            // resource text. For example, an ErrorMessage of " " shows the resource string.
            return !string.IsNullOrWhiteSpace(response?.ErrorMessage)
                ? response.ErrorMessage
                : Application.Context.Resources.GetString(defaultTextId);
        }
    }

    /// <summary>Zone options of the area booked in.</summary>
    public class ZoneSettings
    {
        /// <summary>
        /// Read as a plain flag, with false as its default value.
        /// </summary>
        public bool SplitBookingEnabled { get; set; }
    }

    /// <summary>A later-pickup schedule: Key names the day type of the operating hours to use.</summary>
    public class PickupLaterSchedule
    {
        /// <summary>
        /// Key is compared as plain text, and a null Key names no day type.
        /// </summary>
        public string Key { get; set; }
    }

    /// <summary>
    /// Completes a booking's destination: the address at the destination position, looked up by
    /// the home or roaming geocoder.
    /// </summary>
    public class PointInfoGeocoder
    {
        /// <summary>
        /// The model singleton supplies both geocode services and the home-area check. A missing
        /// destination position, or one that IsValidLocation rejects, ends at once with a null
        /// callback.
        /// </summary>
        public void StartRetrievePointInfo(BookingDetails booking, Action<Address> callbackAction)
        {
            var model = GlobalBookerModel.Instance;
            var location = booking?.Destination?.Address?.GEOLocation;
            if (location == null || !location.IsValidLocation())
            {
                callbackAction?.Invoke(null);
                return;
            }

            // The service is chosen by the destination's position, so a destination outside the
            // home area is reverse-geocoded by RoamingGeocodeService.
            var geocodeService = model.IsHomeLocation(location) ? model.HomeGeocodeService : model.RoamingGeocodeService;
            geocodeService.ReverseGeocode(location, address =>
            {
                if (address != null)
                {
                    // The looked-up position is copied onto the returned address, so the
                    // destination keeps its exact coordinates rather than any the geocoder
                    // returned.
                    address.GEOLocation = location.Clone() as GEOLocation;
                    // The booking passed in is changed in place, so anyone holding it sees the new
                    // destination address.
                    booking.Destination.Address = address;
                }

                // When the geocoder finds nothing, the callback gets null and the destination is
                // left as it was.
                callbackAction?.Invoke(address);
            });
        }
    }
}
