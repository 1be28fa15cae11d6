/*
 * Implements login, logout, password reset, remarks and share-settings retrieval, and booking
 * cancellation for the model. Every operation follows the same pattern: build a request-data
 * object, wrap it in a typed request whose Delegate is the model, attach OnSuccess and OnFailed
 * lambdas, then call Execute. The results arrive only in those lambdas, which update model
 * properties and persist them either in the app-data Realm (_appDataRealm) or in the per-customer
 * Realm (_customerRealm). A successful login must open the customer realm before BookingHistory is
 * read from it. BookingHistory changes are serialized through _bookingHistoryLock, which login and
 * cancellation share.
 */
using System;
using System.Linq;
using Android.App;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Networking;
using NordeRo.GlobalBooker.Networking.AppSession;
using NordeRo.GlobalBooker.Networking.Booking;
using NordeRo.GlobalBooker.RequestData;
using NordeRo.GlobalBooker.ResponseData;
using Newtonsoft.Json;
using Realms;

namespace NordeRo.GlobalBooker.Models
{
    public partial class GlobalBookerModel : IWebAPIRequest
    {
        #region Private methods
        /// <summary>
        /// Loads the cached remarks for either the home or the roaming host, then asks that host
        /// for newer ones, sending the cached data stamp. When the server answers that the stamp is
        /// still in sync, the response is filled from the cached record. The later create-or-update
        /// step then handles both answers the same way.
        /// </summary>
        private void RetrieveRemarks(bool isHome)
        {
            // A cached record is taken only when exactly one matches the host kind. With zero or
            // several matches, HomeRemarks or RoamingRemarks keeps whatever value it already held,
            // and that value is what supplies the stamp below.
            var remarks = _appDataRealm.All<Remarks>().Where(rm => rm.IsHome == isHome);
            if (remarks != null && remarks.Count() == 1)
            {
                if (isHome) HomeRemarks = remarks.First();
                else RoamingRemarks = remarks.First();
            }

            // The stamp is null when no remarks are held for that host, so the first request
            // carries no stamp.
            RemarksRequestData requestData = new RemarksRequestData {
                DataStamp = isHome ? HomeRemarks?.RemarksDataStamp : RoamingRemarks?.RemarksDataStamp
            };

            // isHome chooses both the endpoint type (HostHome or HostRoaming) and, later, which
            // property and cached record the response is merged into.
            GetRemarksRequest request = new GetRemarksRequest(isHome ? RequestType.HostHome : RequestType.HostRoaming, requestData);
            request.Delegate = this;
            request.OnSuccess += ((WebAPIRequest apiRequest, WebAPIResponse response) =>
            {
                GetRemarksResponse getRemarksResponse = response as GetRemarksResponse;
                if (getRemarksResponse?.Success ?? false)
                {
                    RemarksResponseData remarksResponseData = getRemarksResponse.Response as RemarksResponseData;
                    if (remarksResponseData != null)
                    {
                        // InSync Yes means the server confirmed the stamp instead of sending data.
                        // The payload is rebuilt from the cached record: its stamp plus Clone
                        // results of each Pickup, Destination and Payment entry. The Update call
                        // that follows therefore receives the same content the cache already has.
                        if (remarksResponseData?.Remarks?.InSync == DataStampedResponse<RemarksData>.InSyncCode.Yes)
                        {
                            remarksResponseData.Remarks.DataStamp =
                                isHome ? HomeRemarks?.RemarksDataStamp?.Clone() as string : RoamingRemarks?.RemarksDataStamp?.Clone() as string;
                            remarksResponseData.Remarks.Data = new RemarksData();

                            if (isHome)
                            {
                                // If nothing is cached, Data stays an empty RemarksData whose
                                // lists are never assigned, and the create branch below builds a
                                // Remarks object from that empty payload.
                                if (HomeRemarks != null)
                                {
                                    remarksResponseData.Remarks.Data.Pickup = new System.Collections.Generic.List<NameIdentifierPair>();
                                    foreach (var pickup in HomeRemarks.Pickup)
                                    {
                                        remarksResponseData.Remarks.Data.Pickup.Add(pickup?.Clone() as NameIdentifierPair);
                                    }

                                    remarksResponseData.Remarks.Data.Destination = new System.Collections.Generic.List<NameIdentifierPair>();
                                    foreach (var destination in HomeRemarks.Destination)
                                    {
                                        remarksResponseData.Remarks.Data.Destination.Add(destination?.Clone() as NameIdentifierPair);
                                    }

                                    remarksResponseData.Remarks.Data.Payment = new System.Collections.Generic.List<NameIdentifierPair>();
                                    foreach (var payment in HomeRemarks.Payment)
                                    {
                                        remarksResponseData.Remarks.Data.Payment.Add(payment?.Clone() as NameIdentifierPair);
                                    }
                                }
                            }
                            else
                            {
                                if (RoamingRemarks != null)
                                {
                                    remarksResponseData.Remarks.Data.Pickup = new System.Collections.Generic.List<NameIdentifierPair>();
                                    foreach (var pickup in RoamingRemarks.Pickup)
                                    {
                                        remarksResponseData.Remarks.Data.Pickup.Add(pickup?.Clone() as NameIdentifierPair);
                                    }

                                    remarksResponseData.Remarks.Data.Destination = new System.Collections.Generic.List<NameIdentifierPair>();
                                    foreach (var destination in RoamingRemarks.Destination)
                                    {
                                        remarksResponseData.Remarks.Data.Destination.Add(destination?.Clone() as NameIdentifierPair);
                                    }

                                    remarksResponseData.Remarks.Data.Payment = new System.Collections.Generic.List<NameIdentifierPair>();
                                    foreach (var payment in RoamingRemarks.Payment)
                                    {
                                        remarksResponseData.Remarks.Data.Payment.Add(payment?.Clone() as NameIdentifierPair);
                                    }
                                }
                            }
                        }

                        // A missing cached record is created from the response and added inside a
                        // Write transaction. An existing one is updated through Update, which
                        // receives the realm rather than being wrapped in a Write here.
                        if (isHome)
                        {
                            if (HomeRemarks == null)
                            {
                                HomeRemarks = new Remarks(remarksResponseData);
                                _appDataRealm.Write(() =>
                                {
                                    _appDataRealm.Add(HomeRemarks);
                                });
                            }
                            else HomeRemarks.Update(remarksResponseData, _appDataRealm);
                        }
                        else
                        {
                            if (RoamingRemarks == null)
                            {
                                RoamingRemarks = new Remarks(remarksResponseData);
                                _appDataRealm.Write(() =>
                                {
                                    _appDataRealm.Add(RoamingRemarks);
                                });
                            }
                            else RoamingRemarks.Update(remarksResponseData, _appDataRealm);
                        }
                    }
                }
            });

            // A transport failure leaves the remarks properties exactly as the cache lookup above
            // set them.
            request.OnFailed += ((WebAPIRequest apiRequest) =>
            {
            });

            request.Execute();
        }
        #endregion

        /// <summary>
        /// Fetches share settings, always from the home host. The first time, a clone of the
        /// response is stored as ShareSettings and added to the app realm. After that, the existing
        /// object is updated inside a Write transaction opened here, unlike Customer.Update, which
        /// is handed the realm.
        /// </summary>
        public void RetrieveShareDetails()
        {
            ShareAppSettingsRequestData requestData = new ShareAppSettingsRequestData();
            GetShareAppDetailsRequest request = new GetShareAppDetailsRequest(RequestType.HostHome, requestData);
            request.Delegate = this;
            request.OnSuccess += ((WebAPIRequest apiRequest, WebAPIResponse response) =>
            {
                GetShareAppDetailsResponse getShareAppSettingsResponse = response as GetShareAppDetailsResponse;
                if (getShareAppSettingsResponse?.Success ?? false)
                {
                    object responseData = getShareAppSettingsResponse.Response;

                    ShareAppSettings shareAppSettingsResponse = responseData as ShareAppSettings;
                    if (shareAppSettingsResponse != null)
                    {
                        if (ShareSettings == null)
                        {
                            ShareSettings = shareAppSettingsResponse?.Clone() as ShareAppSettings;
                            _appDataRealm.Write(() =>
                            {
                                _appDataRealm.Add(ShareSettings);
                            });
                        }
                        else
                        {
                            _appDataRealm.Write(() =>
                            {
                                ShareSettings.Update(shareAppSettingsResponse);
                            });
                        }
                    }
                }
            });

            request.OnFailed += ((WebAPIRequest apiRequest) =>
            {
            });

            request.Execute();
        }


        #region Login/Out
        /// <summary>
        /// Logs in with user name and password. The request is only sent once AppConfiguration is
        /// present. Otherwise the configuration is fetched first and the method calls itself again.
        /// callbackAction receives the final LoginState and an error message, which is empty on
        /// success.
        /// </summary>
        public void EmailLogin(string userName, string password, bool isAutoLogin, bool clearSplitPaymentToken, Action<LoginState, string> callbackAction)
        {
            if (AppConfiguration != null)
            {
                // This is true for a manual login and false for an auto-login. OpenAuthLogin
                // always sets it to true.
                IgnoreAccountAuthenticationOnLogin = !isAutoLogin;

                // The state is set before the request goes out, so observers see LoggingIn for the
                // whole round trip.
                LoginState = Models.LoginState.LoggingIn;

                LoginRequestData loginRequestData = new LoginRequestData {
                    UserName = userName,
                    Password = password
                };

                LoginRequest request = new LoginRequest(RequestType.Default, loginRequestData);
                request.Delegate = this;
                // Login, logout and password-reset requests all set this flag, because no session
                // exists yet when they are sent.
                request.SendWhenLoggedOut = true;
                request.OnSuccess += ((WebAPIRequest apiRequest, WebAPIResponse response) =>
                {
                    LoginResponse loginResponse = response as LoginResponse;
                    string errorMessage = string.Empty;
                    if (loginResponse?.Success ?? false)
                    {
                        LoginResponseData loginResponseData = loginResponse?.Response as LoginResponseData;
                        if (loginResponseData != null)
                        {
                            // The split-payment token is dropped only when the caller asks for it.
                            // It is cleared only after a login that returned a payload.
                            if (clearSplitPaymentToken)
                                SplitPaymentToken = null;

                            // The customer realm must be opened for this customer ID before the
                            // BookingHistory lookup further down, which reads _customerRealm.
                            InitializeCustomerRealm(loginResponseData.Customer.CustomerID);
                            LoginSessionToken = loginResponseData.SessionToken;
                            // The customer record is created and added on first login. Later
                            // logins update the existing record from the response.
                            if (Customer == null)
                            {
                                Customer = new Customer(loginResponseData.Customer);
                                _appDataRealm.Write(() =>
                                {
                                    _appDataRealm.Add(Customer);
                                });
                            }
                            else Customer.Update(loginResponseData.Customer, _appDataRealm);

                            // With no cached remote settings, a clone of the response's settings
                            // is stored. If the response has none, RemoteSettings stays null and
                            // nothing is written. Cached settings are only updated when the
                            // response includes settings, so a response without them keeps the old
                            // ones.
                            if (RemoteSettings == null)
                            {
                                RemoteSettings = loginResponseData.RemoteSettings?.Clone() as DefaultAppSettings;
                                if (RemoteSettings != null)
                                    _appDataRealm.Write(() =>
                                    {
                                        _appDataRealm.Add(RemoteSettings);
                                    });
                            }
                            else
                            {
                                if (loginResponseData.RemoteSettings != null)
                                    RemoteSettings.Update(loginResponseData.RemoteSettings, _appDataRealm);
                            }

                            // Records an email login: OpenAuthLogin false, the password kept for
                            // later automatic login, and EnableAutoLogin on. The existing-object
                            // branch uses an explicit transaction. Disposing a Realm transaction
                            // without reaching Commit rolls back all three fields together.
                            if (LocalSettings == null)
                            {
                                LocalSettings = new LocalSettings
                                {
                                    OpenAuthLogin = false,
                                    Password = password?.Clone() as string,
                                    EnableAutoLogin = true
                                };

                                _appDataRealm.Write(() =>
                                {
                                    _appDataRealm.Add(LocalSettings);
                                });
                            }
                            else
                            {
                                using (var _trans = _appDataRealm.BeginWrite())
                                {
                                    LocalSettings.OpenAuthLogin = false;
                                    LocalSettings.Password = password?.Clone() as string;
                                    LocalSettings.EnableAutoLogin = true;
                                    _trans.Commit();
                                }
                            }

                            // The lock keeps this replacement of BookingHistory from interleaving
                            // with CancelBooking's edits. The history is looked up by customer ID
                            // in the customer realm. If none is found, an empty one is created and
                            // added. Otherwise the found object is initialized with the realm.
                            lock (_bookingHistoryLock)
                            {
                                BookingHistory = _customerRealm?.Find<BookingHistory>(Customer.CustomerID);
                                if (BookingHistory == null)
                                {
                                    BookingHistory = new BookingHistory
                                    {
                                        CustomerID = Customer?.CustomerID?.Clone() as string
                                    };
                                    _customerRealm?.Write(() =>
                                    {
                                        _customerRealm?.Add(BookingHistory);
                                    });
                                }
                                else BookingHistory.Intialize(_customerRealm);
                            }

                            // Only a verified customer reaches LoggedIn, and only then does
                            // ProcessDeferredLoginRequests run. An unverified customer is left
                            // InRegistration without that call.
                            if (Customer.IsVerified)
                            {
                                LoginState = Models.LoginState.LoggedIn;
                                ProcessDeferredLoginRequests();
                            }
                            else LoginState = Models.LoginState.InRegistration;
                        }
                        else
                        {
                            // A success flag without a usable payload is reported as a server
                            // error, and the user stays logged out.
                            errorMessage = Application.Context.Resources.GetString(Resource.String.server_error);
                            LoginState = Models.LoginState.LoggedOut;
                        }
                    }
                    else
                    {
                        // server_error is the default. It is kept only when there is no response
                        // at all. With a response, ErrorMessage is preferred and ResultText is
                        // used otherwise. If both are null or blank, the message passed to the
                        // callback can end up null.
                        errorMessage = Application.Context.Resources.GetString(Resource.String.server_error);
                        if (response != null)
                        {
                            if (!string.IsNullOrWhiteSpace(response?.ErrorMessage))
                                errorMessage = response?.ErrorMessage?.Clone() as string;
                            else errorMessage = response?.ResultText?.Clone() as string;
                            LoginState = isAutoLogin ? Models.LoginState.LoggedOut : Models.LoginState.AutoLoginFailure;
                        }
                        else LoginState = Models.LoginState.LoggedOut;
                    }

                    // Every path through the success handler ends here, so the callback runs
                    // exactly once with the state just set.
                    callbackAction?.Invoke(LoginState, errorMessage);
                });

                // A transport failure, with no response object, always ends LoggedOut with the
                // unable_to_login message.
                request.OnFailed += ((WebAPIRequest apiRequest) =>
                {
                    LoginState = Models.LoginState.LoggedOut;
                    callbackAction?.Invoke(LoginState, Application.Context.Resources.GetString(Resource.String.unable_to_login));
                });

                request.Execute();
            }
            else
            {
                // The retry runs EmailLogin again only when the configuration now exists, so that
                // second call takes the request branch and cannot loop. If the configuration still
                // could not be obtained, the caller gets LoggedOut and unable_to_login.
                RetrieveConfiguration((appConfiguration) =>
                {
                    if (AppConfiguration != null) EmailLogin(userName, password, isAutoLogin, clearSplitPaymentToken, callbackAction);
                    else
                    {
                        LoginState = Models.LoginState.LoggedOut;
                        callbackAction?.Invoke(LoginState, Application.Context.Resources.GetString(Resource.String.unable_to_login));
                    }
                });
            }
        }

        /// <summary>
        /// Clears the stored credentials and the in-memory per-user data immediately, before the
        /// logout request is sent. The session token stays set until the server answers or the
        /// request fails. The callback runs in both cases, so callers cannot tell from it whether
        /// the server accepted the logout.
        /// </summary>
        public void Logout(Action callbackAction)
        {
            LoginState = Models.LoginState.LoggingOut;

            using (var _trans = _appDataRealm.BeginWrite())
            {
                LocalSettings.OpenAuthLogin = false;
                LocalSettings.Password = string.Empty;
                LocalSettings.EnableAutoLogin = false;
                _trans.Commit();
            }

            BookingHistory = null;
            FavoriteLocations = null;
            HostConfigurationHome = null;
            HostConfigurationRoaming = null;

            // The push token saved under StorageKeys.GCMToken is read so that push configuration
            // can be redone for it as part of logout.
            string gcmToken = LORRIRIAStorageManager.Instance.Get<string>(StorageKeys.GCMToken);
            PushNotificationsManager.Instance.ConfigurePushNotificationsOnBase(gcmToken, false);

            LogoutRequest request = new LogoutRequest(RequestType.Default);
            request.Delegate = this;
            request.SendWhenLoggedOut = true;
            request.OnSuccess += ((WebAPIRequest apiRequest, WebAPIResponse response) =>
            {
                LoginSessionToken = null;

                callbackAction?.Invoke();
            });

            request.OnFailed += ((WebAPIRequest apiRequest) =>
            {
                LoginSessionToken = null;

                callbackAction?.Invoke();
            });

            request.Execute();
        }

        /// <summary>
        /// Logs in through an external provider. It mirrors EmailLogin but stores OpenAuthLogin
        /// true with an empty password. Its callback also gets the response's success flag, and
        /// with checkForRegistration it can report that the provider account is unknown.
        /// </summary>
        public void OpenAuthLogin
        (
            CustomerDetailsMain customerDetails,
            string promocode,
            bool checkForRegistration,
            bool clearSplitPaymentToken,
            Action<bool, LoginState, string> callbackAction
        )
        {
            if (AppConfiguration != null)
            {
                // Unlike EmailLogin, this is set to true regardless of how the login was started.
                IgnoreAccountAuthenticationOnLogin = true;

                LoginState = Models.LoginState.LoggingIn;

                OpenAuthLoginRequestData openAuthLoginRequestData = new OpenAuthLoginRequestData
                {
                    Customer = customerDetails,
                    PromoCode = promocode
                };

                OpenAuthLoginRequest request = new OpenAuthLoginRequest(RequestType.Default, openAuthLoginRequestData);
                request.Delegate = this;
                request.SendWhenLoggedOut = true;
                request.OnSuccess += ((WebAPIRequest apiRequest, WebAPIResponse response) =>
                {
                    OpenAuthLoginResponse loginResponse = response as OpenAuthLoginResponse;
                    string errorMessage = string.Empty;
                    if (loginResponse?.Success ?? false)
                    {
                        OpenAuthLoginResponseData loginResponseData = loginResponse?.Response as OpenAuthLoginResponseData;
                        if (loginResponseData != null)
                        {
                            if (clearSplitPaymentToken)
                                SplitPaymentToken = null;

                            // The provider user ID and type come from the details sent, not from
                            // the server. They are copied into the response's customer before the
                            // Customer record is created or updated, so the stored customer keeps
                            // them.
                            loginResponseData.Customer.OAuthProviderUserID = customerDetails.OAuthProviderUserID;
                            loginResponseData.Customer.OAuthProviderType = customerDetails.OAuthProviderType;

                            InitializeCustomerRealm(loginResponseData.Customer.CustomerID);

                            LoginSessionToken = loginResponseData.SessionToken;
                            if (Customer == null)
                            {
                                Customer = new Customer(loginResponseData.Customer);
                                _appDataRealm.Write(() =>
                                {
                                    _appDataRealm.Add(Customer);
                                });
                            }
                            else Customer.Update(loginResponseData.Customer, _appDataRealm);

                            if (RemoteSettings == null)
                            {
                                RemoteSettings = loginResponseData.RemoteSettings?.Clone() as DefaultAppSettings;
                                if (RemoteSettings != null)
                                    _appDataRealm.Write(() =>
                                    {
                                        _appDataRealm.Add(RemoteSettings);
                                    });
                            }
                            else
                            {
                                if (loginResponseData.RemoteSettings != null)
                                    RemoteSettings.Update(loginResponseData.RemoteSettings, _appDataRealm);
                            }

                            // An empty password is stored because provider logins have none.
                            // OpenAuthLogin true lets a later automatic login tell this case apart
                            // from an email login.
                            if (LocalSettings == null)
                            {
                                LocalSettings = new LocalSettings
                                {
                                    OpenAuthLogin = true,
                                    Password = string.Empty,
                                    EnableAutoLogin = true
                                };

                                _appDataRealm.Write(() =>
                                {
                                    _appDataRealm.Add(LocalSettings);
                                });
                            }
                            else
                            {
                                using (var _trans = _appDataRealm.BeginWrite())
                                {
                                    LocalSettings.OpenAuthLogin = true;
                                    LocalSettings.Password = string.Empty;
                                    LocalSettings.EnableAutoLogin = true;
                                    _trans.Commit();
                                }
                            }

                            lock (_bookingHistoryLock)
                            {
                                BookingHistory = _customerRealm?.Find<BookingHistory>(Customer.CustomerID);
                                if (BookingHistory == null)
                                {
                                    BookingHistory = new BookingHistory
                                    {
                                        CustomerID = Customer?.CustomerID?.Clone() as string
                                    };
                                    _customerRealm?.Write(() =>
                                    {
                                        _customerRealm?.Add(BookingHistory);
                                    });
                                }
                                else
                                {
                                    BookingHistory.Intialize(_customerRealm);
                                }
                            }

                            if (Customer.IsVerified)
                            {
                                LoginState = Models.LoginState.LoggedIn;
                                ProcessDeferredLoginRequests();
                            }
                            else LoginState = Models.LoginState.InRegistration;
                        }
                        else
                        {
                            errorMessage = Application.Context.Resources.GetString(Resource.String.server_error);
                            LoginState = Models.LoginState.LoggedOut;
                        }
                    }
                    else
                    {
                        errorMessage = Application.Context.Resources.GetString(Resource.String.server_error);
                        if (response != null)
                        {
                            if (!string.IsNullOrWhiteSpace(response?.ErrorMessage))
                                errorMessage = response?.ErrorMessage?.Clone() as string;
                            else errorMessage = response?.ResultText?.Clone() as string;
                            // Example: with checkForRegistration true and a result of
                            // InvalidOpenAuthUser, the state becomes ProviderLogin, which lets the
                            // caller offer registration. Any other failure, or
                            // checkForRegistration false, gives LoggedOut.
                            LoginState = checkForRegistration ?
                                (response.Result == WebAPIResultCode.InvalidOpenAuthUser ? Models.LoginState.ProviderLogin : Models.LoginState.LoggedOut)
                                : Models.LoginState.LoggedOut;
                        }
                        else LoginState = Models.LoginState.LoggedOut;
                    }

                    // The flag comes from response.Success, not from the final state. A successful
                    // response without a payload therefore reports true together with LoggedOut
                    // and server_error.
                    callbackAction?.Invoke(response?.Success ?? false, LoginState, errorMessage);
                });

                request.OnFailed += ((WebAPIRequest apiRequest) =>
                {
                    LoginState = Models.LoginState.LoggedOut;
                    callbackAction?.Invoke(false, LoginState, Application.Context.Resources.GetString(Resource.String.unable_to_login));
                });

                request.Execute();
            }
            else
            {
                // As in EmailLogin, the retry only happens once the configuration exists, so it
                // runs at most one more time. Otherwise the callback gets false, LoggedOut and
                // unable_to_login.
                RetrieveConfiguration((appConfiguration) =>
                {
                    if (AppConfiguration != null) OpenAuthLogin(customerDetails, promocode, checkForRegistration, clearSplitPaymentToken, callbackAction);
                    else
                    {
                        LoginState = Models.LoginState.LoggedOut;
                        callbackAction?.Invoke(false, LoginState, Application.Context.Resources.GetString(Resource.String.unable_to_login));
                    }
                });
            }
        }
        #endregion

        #region Password Reset
        /// <summary>
        /// Requests a password-reset email. callbackAction receives a text to show. On success this
        /// is the server messages, or else the payload's Message, or else an empty string. On an
        /// unsuccessful response it is the response's ErrorMessage. On transport failure it is
        /// unable_to_email_password.
        /// </summary>
        public void SendForgottenPassword(string email, Action<string> callbackAction)
        {
            SendForgottenPasswordEmailRequestData sendForgottenPasswordEmailRequestData = new SendForgottenPasswordEmailRequestData
            {
                Email = email
            };

            SendForgottenPasswordEmailRequest request = new SendForgottenPasswordEmailRequest(RequestType.Default, sendForgottenPasswordEmailRequestData);
            request.Delegate = this;
            request.SendWhenLoggedOut = true;
            request.OnSuccess += ((WebAPIRequest apiRequest, WebAPIResponse response) =>
            {
                SendForgottenPasswordEmailResponse sendForgottenPasswordEmailResponse = response as SendForgottenPasswordEmailResponse;
                // If the response is not of the expected type, neither branch runs and the
                // callback is not invoked.
                if (sendForgottenPasswordEmailResponse != null)
                {
                    if (response.Success)
                    {
                        string message = string.Empty;
                        SendForgottenPasswordEmailResponseData sendForgottenPasswordEmailResponseData = response.Response as SendForgottenPasswordEmailResponseData;
                        if (sendForgottenPasswordEmailResponseData != null)
                        {
                            // Aggregate starts from the empty message, and any blank running value
                            // is replaced by the next item rather than joined. Example: Messages
                            // ["A", "B"] gives "A" and then "A\n\rB". Messages ["", "B"] gives ""
                            // and then "B", with no leading separator.
                            if (response.Messages?.Length > 0)
                                message = response.Messages.Aggregate(message, (current, nextMessage) => string.IsNullOrWhiteSpace(current) ? nextMessage : current + $"\n\r{nextMessage}");
                            else if (!string.IsNullOrWhiteSpace(sendForgottenPasswordEmailResponseData.Message))
                                message = sendForgottenPasswordEmailResponseData.Message;
                        }

                        // A successful response whose payload is missing or not of the expected
                        // type still invokes the callback, with an empty message.
                        callbackAction?.Invoke(message);
                    }
                    else callbackAction?.Invoke(response.ErrorMessage);
                }
            });

            request.OnFailed += ((WebAPIRequest apiRequest) =>
            {
                callbackAction?.Invoke(Application.Context.Resources.GetString(Resource.String.unable_to_email_password));
            });

            request.Execute();
        }
        #endregion

        /// <summary>
        /// Removing pending posts of the status runnable from the handler first means an earlier
        /// scheduled run does not fire alongside the one that CheckForActiveBookingsUpdate starts.
        /// </summary>
        public void ScheduleNextUpdate()
        {
            _bookingStatusUpdateHandler.RemoveCallbacks(_bookingStatusUpdateRunnable);

            CheckForActiveBookingsUpdate();
        }

        /// <summary>
        /// Cancels an active booking. The booking must match both the identifier and the roaming
        /// flag. If none matches, the callback gets false with no message and no request is sent.
        /// The status is set to Cancelling right away and restored to the saved value when the
        /// server rejects the cancellation or the request fails.
        /// </summary>
        public void CancelBooking(BookingIdentifier identifier, Action<bool, string> callbackAction)
        {
            DispatchStatus oldDispatchStatus;
            var booking = BookingHistory?.ActiveBookings?.FirstOrDefault(b => b.BkIdentifier == identifier.Identifier
                && b.Identifier.IsRoaming == identifier.IsRoaming);
            if (booking == null)
            {
                callbackAction?.Invoke(false, null);
                return;
            }

            // The previous status is saved so that both failure paths below can put it back.
            oldDispatchStatus = booking.Status;

            booking.Status = DispatchStatus.Cancelling;

            CancelBookingRequestData cancelBookingRequestData = new CancelBookingRequestData
            {
                Identifier = identifier
            };

            // A roaming identifier is sent to the roaming host; otherwise the request goes to the
            // home host.
            CancelRequest request = new CancelRequest(identifier?.IsRoaming ?? false ? RequestType.HostRoaming : RequestType.HostHome, cancelBookingRequestData);
            request.Delegate = this;
            request.OnSuccess += ((WebAPIRequest apiRequest, WebAPIResponse response) =>
            {
                CancelResponse cancelBookingResponse = response as CancelResponse;
                if (cancelBookingResponse != null)
                {
                    if (response.Success)
                    {
                        CancelBookingResponseData cancelBookingResponseData = cancelBookingResponse.Response as CancelBookingResponseData;
                        // A successful response without a payload still reaches the callback with
                        // true, but the local booking keeps the Cancelling status.
                        if (cancelBookingResponseData != null)
                        {
                            booking.Status = cancelBookingResponseData.BookingStatus.Status;

                            // Under the shared lock, the booking leaves the active list and
                            // listeners are notified. Its status object is replaced or updated
                            // from the response, and a FrozenBooking snapshot is taken after those
                            // changes. That snapshot is stored as JSON, together with the new
                            // status, on the matching record in the customer realm.
                            lock (_bookingHistoryLock)
                            {
                                var allBookings = _customerRealm.All<Booking>();
                                BookingHistory.ActiveBookings.Remove(booking);
                                BookingHistory.ActiveBookingsUpdated();

                                if (booking.BookingStatus == null)
                                    booking.BookingStatus = cancelBookingResponseData.BookingStatus?.Clone() as BookingStatus;
                                else booking.BookingStatus.Update(cancelBookingResponseData.BookingStatus);
                                booking.Status = cancelBookingResponseData.BookingStatus.Status;
                                booking.StatusUpdated();

                                booking.StatusText = cancelBookingResponseData.BookingStatus?.StatusText?.Clone() as string;

                                var frozenBk = new FrozenBooking(booking);

                                try
                                {
                                    // The stored record is matched by BkIdentifier alone. If no
                                    // stored record matches, only the in-memory booking changes.
                                    Booking realmBooking = allBookings.FirstOrDefault(b => b.BkIdentifier == identifier.Identifier);

                                    if (realmBooking != null)
                                    {
                                        using (var _trans = _customerRealm.BeginWrite())
                                        {
                                            realmBooking.FrozenBooking = JsonConvert.SerializeObject(frozenBk);
                                            realmBooking.Status = cancelBookingResponseData.BookingStatus.Status;
                                            _trans.Commit();
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    // An exception from the lookup or the write is only printed.
                                    // The callback below still reports success, because the server
                                    // already accepted the cancellation.
                                    Console.WriteLine(e);
                                }
                            }
                        }

                        callbackAction?.Invoke(true, null);
                    }
                    else
                    {
                        // A rejected cancellation restores the saved status and passes the
                        // server's error message to the callback.
                        booking.Status = oldDispatchStatus;

                        callbackAction?.Invoke(false, response.ErrorMessage);
                    }
                }
            });

            request.OnFailed += ((WebAPIRequest apiRequest) =>
            {
                // A transport failure restores the saved status. As in the not-found case, the
                // callback gets false with a null message.
                booking.Status = oldDispatchStatus;

                callbackAction?.Invoke(false, null);
            });

            request.Execute();
        }
    }
}
