/*
 * Decides whether web requests may run, retry or have their responses handled, and turns the
 * model's LoginState into a queue of deferred requests. Every request built here uses this model
 * as its Delegate. Requests that arrive while a login is pending are held in
 * _loginDeferredRequests under _deferredRequestsLock, and ProcessDeferredLoginRequests runs them
 * again later. An invalid-session-token response starts a background email or open-auth re-login
 * with the stored credentials, then runs the failed request again once LoggedIn is reached. The
 * remaining methods build account, password, push and host configuration requests and merge their
 * results into in-memory properties backed by Realm or LORRIRIAStorageManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NordeRo.GlobalBooker.Networking;
using Realms;
using NordeRo.GlobalBooker.ResponseData;
using NordeRo.GlobalBooker.RequestData;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Networking.AppSession;
using NordeRo.GlobalBooker.Networking.Account;
using NordeRo.GlobalBooker.Networking.Customer;
using NordeRo.GlobalBooker.Interfaces;
using Android.Preferences;
using Android.Content;
using Newtonsoft.Json;
using Android.OS;
using System.Text;
using NordeRo.GlobalBooker.Networking.Booking;

namespace NordeRo.GlobalBooker.Models
{
    public partial class GlobalBookerModel : IWebAPIRequest
    {
        #region Deferred Execution

        /// <summary>
        /// Returns true to let the request run now and false to hold it back. Sessions that are
        /// LoggedIn or InRegistration always run it, and so does any request flagged
        /// SendWhenLoggedOut. LoggedOut, InvalidUserNamePassword and LoggingOut refuse it without
        /// queueing. Any other state queues it for ProcessDeferredLoginRequests. The
        /// SendWhenLoggedOut test must come before the logged-out test, or those requests would be
        /// blocked.
        /// </summary>
        public bool OnCheckCanProcessRequest(WebAPIRequest request)
        {
            if (LoginState == LoginState.LoggedIn || LoginState == LoginState.InRegistration) return true;
            if (request.SendWhenLoggedOut) return true;
            if (LoginState == LoginState.LoggedOut ||
                LoginState == LoginState.InvalidUserNamePassword ||
                LoginState == LoginState.LoggingOut)
                return false;

            // Only the first queued request with the same runtime type is compared. If it also has
            // the same RequestType, the new request is not added. So two host-home
            // GetHostConfigurationRequests queue once, while a host-home and a host-roaming one
            // both queue. A null list queues nothing.
            lock (_deferredRequestsLock)
            {
                bool add = true;

                WebAPIRequest existingRequest = 
                _loginDeferredRequests?.FirstOrDefault(deferredRequest => deferredRequest.GetType() == request.GetType());
                
                if (existingRequest != null)
                    if (existingRequest.RequestType == request.RequestType)    
                        add = false;
                if (add)
                    _loginDeferredRequests?.Add(request);
            }

            // Even a queued request is not executed here; running it is left to
            // ProcessDeferredLoginRequests.
            return false;
        }

        public bool OnCheckCanRetryRequest(WebAPIRequest request)
        {
            // Retries are allowed while RetryCount is 0, 1 or 2 and refused from 3 on.
            return request.RetryCount < 3;
        }

        /// <summary>
        /// Returns false when the response must not reach the request's normal handlers. Only
        /// InvalidSessionToken results are intercepted; every other result returns true. For an
        /// expired session, a re-login is attempted and, on LoggedIn, the original request is
        /// executed again. Its new response then replaces this one.
        /// </summary>
        public bool OnCanProcessResponse(WebAPIResponse response, WebAPIRequest request)
        {
            if (response.Result == WebAPIResultCode.InvalidSessionToken)
            {
                // Once _inSessionError is set, every later invalid-token response is swallowed
                // without another login attempt.
                if (!_inSessionError)
                {
                    if (LocalSettings != null)
                    {
                        // Re-login needs stored credentials. Email login needs both Customer.Email
                        // and LocalSettings.Password; open-auth login needs only the email.
                        // Without them the state drops to LoggedOut and the response passes
                        // through with true.
                        if ((!LocalSettings.OpenAuthLogin &&
                            !(string.IsNullOrWhiteSpace(Customer?.Email) || string.IsNullOrWhiteSpace(LocalSettings?.Password))) ||
                            (LocalSettings.OpenAuthLogin && !string.IsNullOrWhiteSpace(Customer?.Email)))
                        {
                            // Only requests executed fewer than two times are replayed, so a
                            // request that fails again after one re-login does not loop. A null
                            // request makes the lifted comparison false and takes the else branch.
                            if (request?.ExecutionCount < 2)
                            {
                                if (LocalSettings.OpenAuthLogin)
                                {
                                    if (AppConfiguration.FacebookLoginEnabled)
                                    {
                                        // If a login is already running, OnCanProcessLogin queues
                                        // the request instead of starting a second login; either
                                        // way false is returned.
                                        if (OnCanProcessLogin(request))
                                        {
                                            AppConfiguration = null;

                                            OpenAuthLogin(Customer?.CustomerDetailsMain, null, false, false, (success, loginState, message) =>
                                            {
                                                if (loginState == LoginState.LoggedIn)
                                                {
                                                    // Runs the original request again under the new
                                                    // session; any other login outcome leaves the user
                                                    // LoggedOut.
                                                    request.Execute(true);
                                                }
                                                else
                                                {
                                                    LoginState = LoginState.LoggedOut;
                                                }
                                            });
                                        }

                                        return false;
                                    }
                                    else
                                    {
                                        // With the open-auth provider disabled no re-login is
                                        // possible, so the user is logged out and the response
                                        // falls through to return true.
                                        LoginState = LoginState.LoggedOut;
                                    }
                                }
                                else
                                {
                                    // Email path: the stored Customer.Email and
                                    // LocalSettings.Password are reused. Returning false keeps
                                    // this invalid-token response from reaching the request's
                                    // handlers while the login runs.
                                    if (OnCanProcessLogin(request))
                                    {
                                        AppConfiguration = null;

                                        EmailLogin(Customer.Email, LocalSettings.Password, false, false, (loginState, message) =>
                                        {
                                            if (loginState == LoginState.LoggedIn)
                                            {
                                                request.Execute(true);
                                            }
                                            else
                                            {
                                                LoginState = LoginState.LoggedOut;
                                            }
                                        });
                                    }

                                    return false;
                                }
                            }
                            else
                            {
                                // A request that already ran twice still got an invalid token, so
                                // the session is marked broken and later invalid-token responses
                                // are swallowed as well.
                                _inSessionError = true;

                                return false;
                            }
                        }
                        else
                        {
                            LoginState = LoginState.LoggedOut;
                        }
                    }
                    else
                    {
                        LoginState = LoginState.LoggedOut;
                    }
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns false and queues the request when an email or open-auth login is already in
        /// progress, so several invalid-token responses lead to one login rather than one per
        /// request. Returns true when the caller may start the login itself. Queueing uses the same
        /// first-match deduplication as OnCheckCanProcessRequest.
        /// </summary>
        public bool OnCanProcessLogin(WebAPIRequest request)
        {
            if (LoginState == LoginState.LoggingIn || LoginState == LoginState.OpenAuthLoggingIn)
            {
                lock (_deferredRequestsLock)
                {
                    bool add = true;

                    WebAPIRequest existingRequest =
                     _loginDeferredRequests?.FirstOrDefault(deferredRequest => deferredRequest.GetType() == request.GetType());

                    if (existingRequest != null)
                        if (existingRequest.RequestType == request.RequestType)
                            add = false;
                    if (add)
                        _loginDeferredRequests?.Add(request);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs every queued request once and empties the queue. The list is copied and cleared
        /// under the lock but executed outside it. A request queued again during Execute therefore
        /// lands in the emptied list rather than altering the collection being enumerated, and the
        /// lock is not held while requests run.
        /// </summary>
        void ProcessDeferredLoginRequests()
        {
            WebAPIRequest[] deferredRequests = null;

            lock (_deferredRequestsLock)
            {
                // A null list and an empty list both return here, because a null Count makes the
                // lifted "> 0" false.
                if (!(_loginDeferredRequests?.Count > 0))
                    return;

                deferredRequests = _loginDeferredRequests.ToArray();
                _loginDeferredRequests.Clear();
            }

            foreach (WebAPIRequest request in deferredRequests)
                request.Execute(false);
        }

        #endregion

        #region Delegate Methods

        /// <summary>
        /// Creates the FavoriteLocations cache from the first response and merges later ones into
        /// it through Update. It then raises FavoritesChanged with the merged object and stores it
        /// under StorageKeys.FavoriteLocations. isHomeFavorites is passed unchanged to the
        /// constructor or to Update.
        /// </summary>
        void ProcessFavorites(DataStampedResponse<List<FavoriteLocation>> favorites, bool isHomeFavorites)
        {
            if (FavoriteLocations == null)
                FavoriteLocations = new FavoriteLocations(favorites, isHomeFavorites);
            else
                FavoriteLocations.Update(favorites, isHomeFavorites);

            FavoritesChanged?.Invoke(this, FavoriteLocations);

            LORRIRIAStorageManager.Instance.Set<FavoriteLocations>(StorageKeys.FavoriteLocations, FavoriteLocations, false);
        }
        /// <summary>
        /// Same create-or-update-then-store steps for TrackLorlaZaContacts, stored under
        /// StorageKeys.TrackLorlaZaNumbers; unlike favorites, no change event is raised.
        /// </summary>
        void ProcessTrackLorlaZaContacts(DataStampedResponse<List<TrackLorlaZaData>> contacts)
        {
            if (TrackLorlaZaContacts == null)
                TrackLorlaZaContacts = new TrackLorlaZaContacts(contacts);
            else
                TrackLorlaZaContacts.Update(contacts);

            LORRIRIAStorageManager.Instance.Set<TrackLorlaZaContacts>(StorageKeys.TrackLorlaZaNumbers, TrackLorlaZaContacts, false);
        }

        /// <summary>
        /// Builds or updates RegisteredCards from an add-card response and writes it to storage.
        /// The three overloads below do the same for get, remove and update card responses, so
        /// every card operation refreshes the one cached RegisteredCards.
        /// </summary>
        void ProcessCards(AddRegisteredCreditCardResponseData cards, bool isHomeCards)
        {
            if (RegisteredCards == null)
                RegisteredCards = new RegisteredCards(cards, isHomeCards);
            else
                RegisteredCards.Update(cards, isHomeCards);

            LORRIRIAStorageManager.Instance.Set<RegisteredCards>(StorageKeys.RegisteredCards, RegisteredCards, false);
        }

        void ProcessCards(GetCreditCardsResponseData cards, bool isHomeCards)
        {
            if (RegisteredCards == null)
                RegisteredCards = new RegisteredCards(cards, isHomeCards);
            else
                RegisteredCards.Update(cards, isHomeCards);

            LORRIRIAStorageManager.Instance.Set<RegisteredCards>(StorageKeys.RegisteredCards, RegisteredCards, false);
        }
        void ProcessCards(RemoveCreditCardResponseData cards, bool isHomeCards)
        {
            if (RegisteredCards == null)
                RegisteredCards = new RegisteredCards(cards, isHomeCards);
            else
                RegisteredCards.Update(cards, isHomeCards);

            LORRIRIAStorageManager.Instance.Set<RegisteredCards>(StorageKeys.RegisteredCards, RegisteredCards, false);
        }
        void ProcessCards(UpdateCreditCardResponseData cards, bool isHomeCards)
        {
            if (RegisteredCards == null)
                RegisteredCards = new RegisteredCards(cards, isHomeCards);
            else
                RegisteredCards.Update(cards, isHomeCards);

            LORRIRIAStorageManager.Instance.Set<RegisteredCards>(StorageKeys.RegisteredCards, RegisteredCards, false);
        }
        /// <summary>
        /// The first response creates the object and adds it inside a _customerRealm write
        /// transaction, since Realm accepts Add only within a write. Later responses are handed to
        /// Update together with _customerRealm. Customer promo codes, payback credit and promotion
        /// campaign details follow the same steps.
        /// </summary>
        void ProcessActiveBookingPromocodes(DataStampedResponse<List<CurrentPromoCode>> promoCodes)
        {
            if (ActiveBookingPromoCodes == null)
            {
                _customerRealm.Write(() =>
                {
                    ActiveBookingPromoCodes = new ActiveBookingPromoCodes(promoCodes);

                    _customerRealm?.Add(ActiveBookingPromoCodes);
                });
            }
            else
            {
                ActiveBookingPromoCodes.Update(promoCodes, _customerRealm);
            }
        }
        void ProcessCustomerPromocodes(DataStampedResponse<List<CustomerPromocode>> promoCodes)
        {
            if (CustomerPromoCodes == null)
            {
                _customerRealm.Write(() =>
                {
                    CustomerPromoCodes = new CustomerPromoCodes(promoCodes);

                    _customerRealm?.Add(CustomerPromoCodes);
                });
            }
            else
            {
                CustomerPromoCodes.Update(promoCodes, _customerRealm);
            }
        }
        void ProcessPaybackCreditStatus(DataStampedResponse<string> paybackCreditStatus)
        {
            if (PaybackCredit == null)
            {
                _customerRealm.Write(() =>
                {
                    PaybackCredit = new PaybackCredit(paybackCreditStatus);

                    _customerRealm?.Add(PaybackCredit);
                });
            }
            else
            {
                PaybackCredit.Update(paybackCreditStatus, _customerRealm);
            }
        }

        /// <summary>
        /// Same as the promo code handlers, with the home/roaming flag also passed to the
        /// constructor and to Update.
        /// </summary>
        void ProcessPromotionCampaignDetails(DataStampedResponse<PromotionCampaignDetails> promotionCampaignDetails, bool isHomePromotionCampaignDetails)
        {
            if (PromotionCampaign == null)
            {

                _customerRealm.Write(() =>
                {
                    PromotionCampaign = new PromotionCampaign(promotionCampaignDetails, isHomePromotionCampaignDetails);

                    _customerRealm?.Add(PromotionCampaign);
                });
            }
            else
            {
                PromotionCampaign.Update(promotionCampaignDetails, _customerRealm, isHomePromotionCampaignDetails);
            }
        }
        #endregion

        public void OnFailWithError(WebAPIRequest request)
        {
        }

        /// <summary>
        /// Returns true when favName may be used. An identifier can name an existing favorite,
        /// matched trimmed and case-insensitively; if that favorite's name equals favName the same
        /// way, the check passes, e.g. " home " for a favorite named "Home". Otherwise favName must
        /// match no existing favorite name, ignoring case: "Work" fails when "WORK" exists.
        /// </summary>
        public bool IsValidFavoriteName(string favName, string favIdentifier)
        {
            if (!string.IsNullOrWhiteSpace(favIdentifier))
            {

                List<FavoriteLocation> favorites
                    = Instance.FavoriteLocations?.Favorites;

                FavoriteLocation validFavorite =
                favorites?.FirstOrDefault
                (
                    favorite =>
                    string.CompareOrdinal(favIdentifier?.Trim()?.ToUpper(), favorite.Identifier?.Trim()?.ToUpper()) == 0
                );

                if (validFavorite != null)
                    if (string.CompareOrdinal(favName?.Trim()?.ToUpper(), validFavorite?.Name?.Trim()?.ToUpper()) == 0)
                        return true;

            }
            else if (string.IsNullOrWhiteSpace(favName))
            {
                // A favorite with no identifier and a blank name is rejected; with an identifier,
                // a blank name still goes on to the uniqueness check.
                return false;
            }

        
            // Here names are upper-cased but not trimmed, so "Work " and "WORK" count as
            // different.
            FavoriteLocation existingFavorite = FavoriteLocations?.Favorites?.
                FirstOrDefault(favorite => 
                    string.CompareOrdinal(favName?.ToUpper(), favorite?.Name?.ToUpper()) == 0
                );

            return existingFavorite == null;
        }

        #region Account Methods

        /// <summary>
        /// Sends the account to the home host for authentication. The callback receives (true,
        /// null) when the server reports Authenticated, otherwise (false, message). The message is
        /// the server's ErrorMessage, or the account_authentication_failed resource when that is
        /// blank. OnFailed reports the resource text as well.
        /// </summary>
        public void AuthenticateAccount(AccountDetails account, Action<bool, string> callbackAction)
        {
            AuthenticateAccountRequestData requestData = new AuthenticateAccountRequestData(account);
            AuthenticateRequest authenticateAccountRequest = new AuthenticateRequest(RequestType.HostHome, requestData) { Delegate = this };
            authenticateAccountRequest.OnSuccess += (apiRequest, response) =>
            {
                if (response is AuthenticateResponse authenticateAccountResponse)
                {
                    if (authenticateAccountResponse.Success)
                    {
                        if (authenticateAccountResponse.Response is AuthenticateAccountResponseData responseData)
                        {
                            if (responseData.Authenticated)
                            {
                                callbackAction?.Invoke(true, null);
                            }
                            else
                            {
                                string errorMessage = authenticateAccountResponse.ErrorMessage;
                                if (string.IsNullOrWhiteSpace(errorMessage))
                                    errorMessage = Android.App.Application.Context.Resources.GetString(Resource.String.account_authentication_failed);

                                callbackAction?.Invoke(false, errorMessage);
                            }
                        }
                    }
                    else
                    {
                        string errorMessage = authenticateAccountResponse.ErrorMessage;
                        if (string.IsNullOrWhiteSpace(errorMessage))
                            errorMessage = Android.App.Application.Context.Resources.GetString(Resource.String.account_authentication_failed);

                        callbackAction?.Invoke(false, errorMessage);
                    }
                }
            };
            authenticateAccountRequest.OnFailed += (apirequest) =>
            {
                callbackAction?.Invoke(false, Android.App.Application.Context.Resources.GetString(Resource.String.account_authentication_failed));
            };
            authenticateAccountRequest.Execute(true);
        }

        /// <summary>
        /// Asks the home host which details the account still needs. Success passes the response
        /// data with a null message. A failed result passes null data with the server's
        /// ErrorMessage; when that is blank, and on OnFailed, the account_authentication_failed
        /// text is used.
        /// </summary>
        public void GetRequiredDetailsForAccount(AccountDetails account, Action<GetAccountRequiredDetailsResponseData, string> callbackAction)
        {

            GetAccountRequiredDetailsRequestData requestData = new GetAccountRequiredDetailsRequestData(account);
            GetRequiredDetailsRequest getRequiredDetailsRequest = new GetRequiredDetailsRequest(RequestType.HostHome, requestData) { Delegate = this };
            getRequiredDetailsRequest.OnSuccess += (apiRequest, response) =>
            {
                if (response is GetRequiredDetailsResponse getRequiredDetailsResponse)
                {
                    if (getRequiredDetailsResponse.Success)
                    {
                        if (getRequiredDetailsResponse.Response is GetAccountRequiredDetailsResponseData getAccountRequiredDetailsResponse)
                        {
                            callbackAction?.Invoke(getAccountRequiredDetailsResponse, null);
                        }
                    }
                    else
                    {
                        string errorMessage = getRequiredDetailsResponse.ErrorMessage;
                        if (string.IsNullOrWhiteSpace(errorMessage))
                            errorMessage = Android.App.Application.Context.Resources.GetString(Resource.String.account_authentication_failed);

                        callbackAction?.Invoke(null, errorMessage);
                    }
                }
            };
            getRequiredDetailsRequest.OnFailed += (apiRequest) =>
            {
                callbackAction?.Invoke(null, Android.App.Application.Context.Resources.GetString(Resource.String.account_authentication_failed));
            };
            getRequiredDetailsRequest.Execute(true);
        }
        #endregion

        #region AppSession

        /// <summary>
        /// Sends the current and new password for Customer.Email. actionHandler receives null on
        /// success; otherwise it gets the server's ErrorMessage, or the change_password_error
        /// resource when that is blank or the request fails.
        /// </summary>
        public void ChangePassword(string currentPassword, string newPassword, Action<string> actionHandler)
        {
            ChangePasswordRequestData requestData = new ChangePasswordRequestData
            {
                Password = currentPassword,
                NewPassword = newPassword,
                Username = Customer?.Email
            };

            ChangePasswordRequest authenticateSessionRequest = new ChangePasswordRequest(RequestType.Default, requestData) { Delegate = this };
            authenticateSessionRequest.OnSuccess += (apiRequest, response) =>
            {
                if (response is ChangePasswordResponse changePasswordResponse)
                {
                    if (changePasswordResponse?.Success ?? false)
                    {

                        ChangePasswordResponseData responseData = changePasswordResponse?.Response as ChangePasswordResponseData;

                        // The stored password is replaced only after the server accepts the
                        // change. It is written in an _appDataRealm transaction and committed
                        // before the handler runs, so a later silent re-login in
                        // OnCanProcessResponse uses the new password.
                        using (Transaction commit = _appDataRealm.BeginWrite())
                        {
                            LocalSettings.Password = newPassword?.Clone() as string;
                            commit.Commit();
                        }

                        actionHandler.Invoke(null);
                    }
                    else
                    {


                        string changePasswordError = Android.App.Application.Context.GetString(Resource.String.change_password_error);
                        if (!string.IsNullOrWhiteSpace(changePasswordResponse?.ErrorMessage))
                            changePasswordError = changePasswordResponse.ErrorMessage;

                        actionHandler?.Invoke(changePasswordError);
                    }
                }
            };
            authenticateSessionRequest.OnFailed += (apiRequest) =>
            {
                actionHandler?.Invoke(Android.App.Application.Context.GetString(Resource.String.change_password_error));

            };
            authenticateSessionRequest.Execute(true);
        }
        #endregion

        /// <summary>
        /// Sends the push instruction for this device to the home host, always as an Android target
        /// in the Production environment. Nothing is sent when DeviceID is blank, and the empty
        /// handlers leave all state unchanged on success or failure.
        /// </summary>
        public void ConfigurePushNotifications(PushNotificationInstruction instruction)
        {
            if (!string.IsNullOrWhiteSpace(DeviceID))
            {
                // The device id is sent as standard Base64 of its UTF-8 bytes: "ab" becomes bytes
                // 0x61 0x62 and Context "YWI=".
                Encoding encoding = Encoding.UTF8;
                byte[] base64UrlBytes = encoding.GetBytes(DeviceID);

                ConfigurePushNotificationsRequestData requestData = new ConfigurePushNotificationsRequestData
                {
                    Instruction = instruction,
                    Context = Convert.ToBase64String(base64UrlBytes),
                    PushTarget = PushTarget.Android,
                    PushEnvironment = PushEnvironment.Production
                };

                ConfigurePushNotificationsRequest configurePushNotificationsRequest = new ConfigurePushNotificationsRequest(RequestType.HostHome, requestData) { Delegate = this };

                configurePushNotificationsRequest.OnSuccess += (apiRequest, response) =>
                {
                    if(response is ConfigurePushNotificationsResponse configurePushNotificationsResponse)
                    {
                        if(configurePushNotificationsResponse?.Success ?? false)
                        {

                        }
                    }
                };

                configurePushNotificationsRequest.OnFailed += apiRequest =>
                {

                };

                configurePushNotificationsRequest.Execute(true);
            }
        }
        /// <summary>
        /// Loads the cached home or roaming configuration from _appDataRealm into
        /// HostConfigurationHome or HostConfigurationRoaming, then asks the matching host for a
        /// fresh one. The FleetDataStamp of that property is sent as FleetsDataStamp, or null when
        /// the property holds nothing. On success the response updates or creates the same
        /// property; failures keep the cached value.
        /// </summary>
        public void RetrieveHostConfiguration(bool isHome)
        {
            HostConfiguration hostConfiguration = _appDataRealm.All<HostConfiguration>().FirstOrDefault(hc => hc.IsHome == isHome);

            // When the realm has no matching row, the property keeps whatever value it already
            // held.
            if (hostConfiguration != null)
            {
                if (isHome)
                    HostConfigurationHome = hostConfiguration;
                else
                    HostConfigurationRoaming = hostConfiguration;
            }

            GetHostConfigurationRequestData requestData = new GetHostConfigurationRequestData 
            { 
                FleetsDataStamp = isHome ? HostConfigurationHome?.FleetDataStamp : HostConfigurationRoaming?.FleetDataStamp
            };

            GetHostConfigurationRequest getHostConfigurationRequest = new GetHostConfigurationRequest(isHome ? RequestType.HostHome : RequestType.HostRoaming, requestData) { Delegate = this };

            getHostConfigurationRequest.OnSuccess += (apiRequest, response) =>
            {
                if(response is GetHostConfigurationResponse getHostConfigurationResponse)
                {
                    if(getHostConfigurationResponse?.Success ?? false)
                    {
                        if(getHostConfigurationResponse.Response is GetHostConfigurationResponseData getHostconfigurationResponseData)
                        {
                            // A first response creates the configuration and adds it in a write
                            // transaction. Later responses go to Update with _appDataRealm, so
                            // only one home and one roaming object are kept in memory.
                            if(isHome)
                            {
                                if (HostConfigurationHome == null)
                                {
                                    HostConfigurationHome = new HostConfiguration(getHostconfigurationResponseData, true);

                                    _appDataRealm.Write(() => { _appDataRealm.Add(HostConfigurationHome); });

                                  
                                }
                                else
                                {
                                    HostConfigurationHome.Update(getHostconfigurationResponseData, _appDataRealm);
                                }
                            }
                            else
                            {
                                if (HostConfigurationRoaming == null)
                                {
                                    HostConfigurationRoaming = new HostConfiguration(getHostconfigurationResponseData, false);

                                    _appDataRealm.Write(() => { _appDataRealm.Add(HostConfigurationRoaming); });
                                }
                                else
                                {
                                    HostConfigurationRoaming.Update(getHostconfigurationResponseData, _appDataRealm);
                                }
                            }
                        }
                    }
                }
            };

            getHostConfigurationRequest.OnFailed += apiRequest =>
            {

            };

            getHostConfigurationRequest.Execute(true);
        }
    }
}
