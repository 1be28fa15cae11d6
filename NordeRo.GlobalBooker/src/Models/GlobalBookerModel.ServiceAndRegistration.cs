/*
 * Sends booking-service requests to the backend and caches their results in Realm, as part of the
 * shared model class. Each method builds request data, creates a request whose RequestType picks
 * the host (HostHome, HostRoaming or Default), sets Delegate to this model, attaches OnSuccess and
 * OnFailed handlers and calls Execute(true). Results are written to _appDataRealm or
 * _customerRealm and copied into model properties such as HomeServiceDetails,
 * RoamingServiceDetails, the promo code caches, Customer and LocalSettings, then handed to the
 * caller through a callback. Data stamps read from the stored records go out with each request.
 */
using Android.App;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Networking;
using NordeRo.GlobalBooker.Networking.Booking;
using NordeRo.GlobalBooker.Networking.CustomerApp;
using NordeRo.GlobalBooker.Networking.PromotionCode;
using NordeRo.GlobalBooker.Networking.Registration;
using NordeRo.GlobalBooker.RequestData;
using NordeRo.GlobalBooker.ResponseData;
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NordeRo.GlobalBooker.Models
{
    public partial class GlobalBookerModel : IWebAPIRequest
    {
        #region Main Methods
        /// <summary>
        /// Sends a log entry with no success or failure handlers attached, so the caller gets no
        /// result back. The message is cloned before it is put into the request.
        /// </summary>
        public void LogMessage(string message, LogType logType, string bookingIdentifier = null, bool isHome = false)
        {
            var requestData = new LogRequestData
            {
                BookingIdentifier = bookingIdentifier,
                LogType = logType,
                Message = message?.Clone() as string
            };
            // isHome sends the entry to the home host; otherwise the default host is used.
            var request = new LogRequest(isHome ? RequestType.HostHome : RequestType.Default, requestData) { Delegate = this };
            request.Execute(true);
        }
        /// <summary>
        /// Loads the stored home or roaming service record, sends its data stamps to the server and
        /// delivers the resulting ServiceDetails through callbackAction. New data either creates a
        /// fresh record or updates the stored one in place. Guard failures on a successful response
        /// return the current in-memory details, while a failed request returns null.
        /// </summary>
        public void GetServiceDetails(GEOLocation location, bool forceHome, Action<ServiceDetails> callbackAction = null)
        {
            // forceHome skips the location check entirely; otherwise IsHomeLocation decides from
            // the given position.
            var isHome = forceHome;
            if (!isHome)
                isHome = IsHomeLocation(location);

            // Home and non-home records share one Realm type and are told apart only by IsHome, so
            // this takes the first stored record with the matching flag.
            var serviceDetails = _appDataRealm.All<ServiceDetails>().FirstOrDefault(sd => sd.IsHome == isHome);
            ServiceDetails activeServiceDetails = null;
            if (serviceDetails != null)
            {
                // activeServiceDetails keeps the stored record even when roaming is disabled, so
                // its stamps are still sent below.
                activeServiceDetails = serviceDetails;
                // RoamingServiceDetails is only assigned while roaming is enabled; otherwise it
                // keeps whatever value it held before.
                if (isHome)
                    HomeServiceDetails = serviceDetails;
                else
                if (AppConfiguration.RoamingEnabled)
                    RoamingServiceDetails = serviceDetails;
            }
            else
            {
                // With no stored record, the matching property is cleared so an earlier object is
                // not handed out.
                if (isHome)
                    HomeServiceDetails = null;
                else
                    RoamingServiceDetails = null;
            }

            var shouldRequest = true;
            if (isHome && HomeServiceDetails != null)
            {
                if (DateTime.UtcNow.Subtract(HomeServiceRequestTime).Hours < 1)
                    shouldRequest = false;
            }
            else
            {
                if (!AppConfiguration.RoamingEnabled)
                    shouldRequest = false;
                else
                if (RoamingServiceDetails != null && DateTime.UtcNow.Subtract(RoamingServiceRequestTime).Hours < 1)
                    shouldRequest = false;
            }

            shouldRequest = true;

            if (!shouldRequest)
            {
                callbackAction?.Invoke(isHome ? HomeServiceDetails : RoamingServiceDetails);
                return;
            }
            // Each stamp is cloned from the stored record, so with no record every stamp is null.
            // The pickup location is sent in every case.
            var serviceRequestData = new ServiceRequestData
            {
                ServiceSettingsDataStamp = activeServiceDetails?.ServiceSettingsDataStamp?.Clone() as string,
                PaymentGatewaysDataStamp = activeServiceDetails?.PaymentGatewaysDataStamp?.Clone() as string,
                FleetSettingsDataStamp = activeServiceDetails?.FleetSettingsDataStamp?.Clone() as string,
                RoamingBoundariesDataStamp = activeServiceDetails?.RoamingSystemBoundariesDataStamp?.Clone() as string,
                ServiceAreaBoundaryDataStamp = activeServiceDetails?.ServiceAreaBoundariesDataStamp?.Clone() as string,
                TipsDataStamp = activeServiceDetails?.TipsDataStamp?.Clone() as string,
                PickupLocation = location,
                FareEstimateMeteredDisclaimerDataStamp = activeServiceDetails?.FareEstimateMeteredDisclaimerDataStamp?.Clone() as string,
                FareEstimateFixedPriceDisclaimerDataStamp = activeServiceDetails?.FareEstimateFixedPriceDisclaimerDataStamp?.Clone() as string,
            };

            var request = new ServiceRequest(isHome ? RequestType.HostHome : RequestType.Default, serviceRequestData)
            { Delegate = this };
            // Each of the three guards below returns the current home or roaming details instead
            // of null, so the caller still gets whatever was cached when the response is unusable.
            request.OnSuccess += (apiRequest, response) =>
            {
                if (!(response is ServiceResponse serviceResponse))
                {
                    callbackAction?.Invoke(isHome ? HomeServiceDetails : RoamingServiceDetails);
                    return;
                }

                if (!response.Success)
                {
                    callbackAction?.Invoke(isHome ? HomeServiceDetails : RoamingServiceDetails);
                    return;
                }

                if (!(response.Response is ServiceResponseData responseData))
                {
                    callbackAction?.Invoke(isHome ? HomeServiceDetails : RoamingServiceDetails);
                    return;
                }

                /// save new data and update current service data
                if (activeServiceDetails == null)
                {
                    // Runs when there was no stored record. The new object is created and added
                    // inside one write transaction, and the callback is invoked from inside that
                    // block.
                    _appDataRealm.Write(() =>
                    {
                        if (isHome)
                        {
                            // Setting IsHome lets the FirstOrDefault query at the top of this
                            // method find the record on the next call.
                            HomeServiceDetails = new ServiceDetails(responseData) { IsHome = true };
                            try
                            {
                                // An exception from Add is only printed to the console. The
                                // property still holds the new object, and the callback below
                                // still receives it.
                                _appDataRealm.Add(HomeServiceDetails, false);
                            }
                            catch (Exception registrationException)
                            {
                                Console.WriteLine(registrationException);
                            }

                            callbackAction?.Invoke(HomeServiceDetails);
                        }
                        else
                        {
                            // A non-home record is flagged both IsHome = false and IsRoaming =
                            // true.
                            RoamingServiceDetails = new ServiceDetails(responseData) { IsHome = false, IsRoaming = true };
                            try
                            {
                                _appDataRealm.Add(RoamingServiceDetails, false);
                            }
                            catch (Exception registrationException)
                            {
                                Console.WriteLine(registrationException);
                            }
                            callbackAction?.Invoke(RoamingServiceDetails);
                        }
                    });
                }
                else
                {
                    // An existing record is updated in place. Update receives the realm so it can
                    // perform its own write. Any exception from Update or from the callback is
                    // caught and discarded, and in that case the callback does not run.
                    if (isHome)
                    {
                        try
                        {
                            HomeServiceDetails.Update(responseData, _appDataRealm);
                            callbackAction?.Invoke(HomeServiceDetails);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        try
                        {
                            RoamingServiceDetails.Update(responseData, _appDataRealm);
                            callbackAction?.Invoke(RoamingServiceDetails);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            };
            // A failed request reports null, unlike the success-path guards, which report the
            // cached details.
            request.OnFailed += (apiRequest) =>
            {
                callbackAction?.Invoke(null);
            };
            request.Execute(true);
        }


        #endregion

        #region Customer Stuff Main
        /// <summary>
        /// Returns the cached list when one is loaded and autoUpdate is false. Otherwise it reloads
        /// the stored record from _customerRealm, sends its stamp and reports the list read from
        /// ActiveBookingPromoCodes after ProcessActiveBookingPromocodes has handled the response.
        /// ToList gives the caller a new List rather than the Realm collection.
        /// </summary>
        public void RetrieveCurrentPromotions(bool autoUpdate, Action<List<CurrentPromoCode>> callbackAction)
        {
            if (ActiveBookingPromoCodes == null || autoUpdate)
            {
                // The null-conditional makes this null when there is no customer realm, and the
                // request then goes out with a null stamp.
                ActiveBookingPromoCodes = _customerRealm?.All<ActiveBookingPromoCodes>()
                        ?.FirstOrDefault();

                var requestData = new DataStampedRequest
                {
                    DataStamp = ActiveBookingPromoCodes?.CurrentPromotionsDataStamp
                };

                var request = new GetActiveBookingPromoCodesRequest(RequestType.HostHome, requestData) { Delegate = this };
                request.OnSuccess += (apiRequest, response) =>
                {
                    // A response of an unexpected type returns without invoking the callback at
                    // all.
                    if (!(response is GetActiveBookingPromoCodesResponse promoCodesResponse))
                        return;

                    // A response that arrives but reports failure gives null, the same as a failed
                    // request.
                    if (!response.Success)
                    {
                        callbackAction?.Invoke(null);
                        return;
                    }

                    ProcessActiveBookingPromocodes(promoCodesResponse.Response);
                    callbackAction?.Invoke(ActiveBookingPromoCodes.CurrentPromotions.ToList());
                };
                request.OnFailed += (apiRequest) =>
                {
                    callbackAction?.Invoke(null);
                };
                request.Execute(true);

                return;
            }

            // Cached path: no request is made.
            callbackAction?.Invoke(ActiveBookingPromoCodes.CurrentPromotions.ToList());
        }

        /// <summary>
        /// Follows the same cache-or-fetch pattern as current promotions, but for the customer's
        /// own promo codes. It reads and writes CustomerPromoCodes and sends
        /// CustomerPromocodesDataStamp.
        /// </summary>
        public void RetrievePromocodes(bool autoUpdate, Action<List<CustomerPromocode>> callbackAction)
        {
            if (CustomerPromoCodes == null || autoUpdate)
            {
                CustomerPromoCodes = _customerRealm?.All<CustomerPromoCodes>()
                                  ?.FirstOrDefault();

                var requestData = new DataStampedRequest
                {
                    DataStamp = CustomerPromoCodes?.CustomerPromocodesDataStamp
                };

                var request = new GetActivePromoCodesRequest(RequestType.HostHome, requestData) { Delegate = this };
                request.OnSuccess += (apiRequest, response) =>
                {
                    // Mismatched response types return without any callback.
                    if (!(response is GetActivePromoCodesResponse promoCodesResponse))
                        return;

                    if (!response.Success)
                    {
                        callbackAction?.Invoke(null);
                        return;
                    }

                    ProcessCustomerPromocodes(promoCodesResponse.Response);
                    callbackAction?.Invoke(CustomerPromoCodes.CustomerPromocodes.ToList());
                };
                request.OnFailed += (apiRequest) =>
                {
                    callbackAction?.Invoke(null);
                };
                request.Execute(true);

                return;
            }

            // Cached path: the stored codes are copied into a new List.
            callbackAction?.Invoke(CustomerPromoCodes.CustomerPromocodes.ToList());
        }

        /// <summary>
        /// Follows the same cache-or-fetch pattern for the payback credit record. It reports only
        /// the record's Description string, or null on failure.
        /// </summary>
        public void RetrievePaybackCreditStatus(bool autoUpdate, Action<string> callbackAction)
        {
            if (PaybackCredit == null || autoUpdate)
            {
                PaybackCredit = _customerRealm?.All<PaybackCredit>()
                                ?.FirstOrDefault();
                var requestData = new DataStampedRequest
                {
                    DataStamp = PaybackCredit?.DataStamp
                };
                var request = new GetPaybackCreditStatusRequest(RequestType.HostHome, requestData) { Delegate = this };
                request.OnSuccess += (apiRequest, response) =>
                {
                    // Mismatched response types return without any callback.
                    if (!(response is GetPaybackCreditStatusResponse paybackCreditStatusResponse))
                        return;
                    if (!response.Success)
                    {
                        callbackAction?.Invoke(null);
                        return;
                    }
                    // The description is read from PaybackCredit after ProcessPaybackCreditStatus
                    // has handled the response.
                    ProcessPaybackCreditStatus(paybackCreditStatusResponse.Response);
                    callbackAction?.Invoke(PaybackCredit.Description);
                };
                request.OnFailed += (apiRequest) =>
                {
                    callbackAction?.Invoke(null);
                };
                request.Execute(true);
                return;
            }
            callbackAction?.Invoke(PaybackCredit.Description);
        }
        /// <summary>
        /// Reports home or roaming campaign details depending on where the location falls. There is
        /// no autoUpdate flag here, so once PromotionCampaign is set in memory, later calls are
        /// answered from it without a request.
        /// </summary>
        public void RetrieveCampaignDetials(GEOLocation location, Action<PromotionCampaignDetails> callbackAction)
        {
            // If AppConfiguration is null, roaming counts as disabled. With roaming disabled,
            // every location is treated as home and IsHomeLocation is never called.
            var hasRoaming = AppConfiguration?.RoamingEnabled ?? false;
            var isHomeLocation = !hasRoaming;
            if (!isHomeLocation)
                isHomeLocation = IsHomeLocation(location);
            if (PromotionCampaign == null)
            {
                PromotionCampaign = _customerRealm?.All<PromotionCampaign>()
                                    ?.FirstOrDefault();

                // The stamp matches the chosen side, HomeDataStamp or RoamingDataStamp, so the
                // server compares against the right cached copy. The location is cloned before it
                // goes into the request.
                var requestData = new GetPromotionCampaignDetailsRequestData
                {
                    DataStamp = isHomeLocation ? PromotionCampaign?.HomeDataStamp : PromotionCampaign?.RoamingDataStamp,
                    GEOLocation = location?.Clone() as GEOLocation,
                };

                // Roaming lookups go to the roaming host rather than the default host used
                // elsewhere in this file.
                var request = new GetPromotionCampaignDetailsRequest(isHomeLocation ? RequestType.HostHome : RequestType.HostRoaming, requestData)
                { Delegate = this };
                request.OnSuccess += (apiRequest, response) =>
                {
                    // Mismatched response types return without any callback.
                    if (!(response is GetPromotionCampaignDetailsResponse campaignDetailsResponse))
                        return;

                    if (!response.Success)
                    {
                        callbackAction?.Invoke(null);
                        return;
                    }

                    if (!(campaignDetailsResponse.Response is GetPromotionCampaignDetailsResponseData campaignDetailsResponseData))
                    {
                        callbackAction?.Invoke(null);
                        return;
                    }

                    // isHomeLocation is passed along so the response is stored on the home or the
                    // roaming side, and the callback below reads the same side.
                    ProcessPromotionCampaignDetails(campaignDetailsResponseData.PromotionCampaign, isHomeLocation);

                    callbackAction?.Invoke(isHomeLocation ? PromotionCampaign?.HomeDetails : PromotionCampaign?.RoamingDetails);
                };
                request.OnFailed += (apiRequest) =>
                {
                    callbackAction?.Invoke(null);
                };
                request.Execute(true);

                return;
            }

            // Cached path picks HomeDetails or RoamingDetails with the same home test as the
            // request path.
            callbackAction?.Invoke(isHomeLocation ? PromotionCampaign?.HomeDetails : PromotionCampaign?.RoamingDetails);
        }
        /// <summary>
        /// Reports (valid, message) to the caller. Success with typed data yields true and the
        /// server's message. A success without that data, or a failure response, yields false with
        /// ErrorMessage. A failed request yields false with the localized
        /// promocode_verification_failed string.
        /// </summary>
        public void VerifyPromocode(string promocode, Action<bool, string> callbackAction)
        {
            var requestData = new VerifyPromoCodeRequestData
            {
                PromoCode = promocode
            };

            var request = new VerifyPromoCodeRequest(RequestType.HostHome, requestData)
            { Delegate = this };
            request.OnSuccess += (apiRequest, response) =>
            {
                // Mismatched response types return without any callback.
                if (!(response is VerifyPromoCodeResponse promoCodeResponse))
                    return;
                if (promoCodeResponse.Success)
                {
                    if (promoCodeResponse.Response is VerifyPromoCodeResponseData verifyPromoCodeResponseData)
                        callbackAction?.Invoke(true, verifyPromoCodeResponseData.Message);
                    else
                        callbackAction?.Invoke(false, response.ErrorMessage);
                }
                else
                    callbackAction?.Invoke(false, response.ErrorMessage);
            };
            request.OnFailed += (apiRequest) =>
            {
                callbackAction?.Invoke(
                    false,
                    Application.Context.Resources.GetString(
                        Resource.String.promocode_verification_failed
                    )
                );
            };
            request.Execute(true);
        }


        #endregion



        #region Register
        /// <summary>
        /// Asks the server to cancel a registration. SendWhenLoggedOut lets the request go out
        /// without a logged-in session. On success, the locally stored customer is deleted if it is
        /// the one being cancelled, and the callback receives the server's Cancelled flag; every
        /// other outcome reports false.
        /// </summary>
        public void CancelRegistration(string email, string userId, Action<bool> callbackAction)
        {
            var requestData = new CancelRegistrationRequestData
            {
                Email = email,
                UserID = userId
            };
            var request = new CancelRegistrationRequest(RequestType.Default, requestData)
            { Delegate = this, SendWhenLoggedOut = true };

            request.OnSuccess += (apiRequest, response) =>
            {
                if (!(response is CancelRegistrationResponse cancelRegistrationResponse))
                    return;
                if (cancelRegistrationResponse.Success)
                {
                    // CompareOrdinal is an exact, case-sensitive match, so "AB12" and "ab12" do
                    // not match and the local customer would be kept.
                    if (Customer != null && string.
                            CompareOrdinal(Customer.CustomerID, userId) == 0)
                    {
                        // The Remove happens inside an explicit transaction, and the property is
                        // cleared only after Commit.
                        using (var t = _appDataRealm.BeginWrite())
                        {
                            _appDataRealm.Remove(Customer);
                            t.Commit();
                            Customer = null;
                        }
                    }

                    // Success without typed response data counts as not cancelled.
                    if (cancelRegistrationResponse.Response is
                        CancelRegistrationResponseData responseData)
                        callbackAction?.Invoke(responseData.Cancelled);
                    else
                        callbackAction?.Invoke(false);
                }
                else
                    callbackAction?.Invoke(false);
            };
            request.OnFailed += (apiRequest) =>
            {
                callbackAction?.Invoke(false);
            };
            request.Execute(true);
        }

        /// <summary>
        /// Registers a customer. On success it replaces the stored Customer, saves login settings,
        /// remote settings, the taxi company and the session token, then fetches booking defaults
        /// before calling back. The callback arguments are success, alert text, customer, whether
        /// verification is enabled, verification text, default gateway settings, payment methods
        /// and the flag returned by RetrieveBookingDefaults.
        /// </summary>
        public void RegisterCustomer(CustomerDetailsMain customerDetails, string password, string promocode,
            Action<bool, string, Customer, bool, string, PaymentGatewaySettings, IList<BookingPaymentMethod>, bool> callbackAction)
        {
            var requestData = new RegisterCustomerRequestData
            {
                Customer = customerDetails,
                Password = password,
                PromoCode = promocode
            };

            var request = new RegisterCustomerRequest(RequestType.Default, requestData)
            { Delegate = this, SendWhenLoggedOut = true };

            request.OnSuccess += (apiRequest, response) =>
            {
                var alertMessage = string.Empty;
                var respVerificationText = string.Empty;
                PaymentGatewaySettings paymentGatewaySettings = null;
                IList<BookingPaymentMethod> paymentTypes = null;
                var doVerify = false;
                // The stores below run only for a successful RegisterCustomerResponse. Any other
                // response falls to the error-message branch.
                if (response is RegisterCustomerResponse registerResponse && registerResponse.Success)
                {
                    if (registerResponse.Response is RegisterCustomerResponseData
                        registerCustomerResponseData)
                    {
                        doVerify = registerCustomerResponseData.IsVerificationTextEnabled;
                        // Any previously stored customer is deleted before the new one is saved,
                        // so only one stays in _appDataRealm.
                        if (Customer != null)
                        {
                            using (var t = _appDataRealm.BeginWrite())
                            {
                                _appDataRealm.Remove(Customer);
                                t.Commit();
                                Customer = null;
                            }
                        }

                        /// save open auth settings to storage
                        if (registerCustomerResponseData.Customer.IsOpenAuthCustomer)
                        {
                            // The OAuth provider type and user ID come from the submitted details,
                            // not from the server. They are copied onto the response customer
                            // before that customer is used to build the stored Customer.
                            registerCustomerResponseData.Customer.OAuthProviderType =
                                customerDetails.OAuthProviderType;
                            registerCustomerResponseData.Customer.OAuthProviderUserID =
                                customerDetails.OAuthProviderUserID?.Clone() as string;

                            // Open-auth sign-ups turn on auto-login and OpenAuthLogin. The
                            // password branch instead stores a clone of the password and clears
                            // OpenAuthLogin, with each branch writing inside its own transaction.
                            using (var t = _appDataRealm.BeginWrite())
                            {
                                LocalSettings.EnableAutoLogin = true;
                                LocalSettings.OpenAuthLogin = true;
                                t.Commit();
                            }
                        }
                        else
                        {
                            using (var t = _appDataRealm.BeginWrite())
                            {
                                LocalSettings.Password = password?.Clone() as string;
                                LocalSettings.OpenAuthLogin = false;
                                t.Commit();
                            }
                        }

                        /// update customer data
                        if (Customer == null)
                        {
                            // Builds a new Customer from the response and adds it inside a write.
                            Customer = new Customer(registerCustomerResponseData.Customer);
                            _appDataRealm.Write(() =>
                            {
                                _appDataRealm.Add(Customer, false);
                            });
                        }
                        else
                            Customer.Update(registerCustomerResponseData.Customer, _appDataRealm);

                        /// update remote settings
                        if (RemoteSettings == null)
                        {
                            // Remote settings are cloned and added only when the response carries
                            // them. An existing object is updated in place instead.
                            RemoteSettings = registerCustomerResponseData.RemoteSettings?.Clone() as DefaultAppSettings;
                            if (RemoteSettings != null)
                                _appDataRealm.Write(() =>
                                {
                                    _appDataRealm.Add(RemoteSettings, false);
                                });
                        }
                        else
                        {
                            if (registerCustomerResponseData.RemoteSettings != null)
                                RemoteSettings.Update(registerCustomerResponseData.RemoteSettings, _appDataRealm);
                        }

                        /// update taxi company
                        if (TaxiCompany == null)
                        {
                            // With no taxi company loaded, a clone of the response's company is
                            // added. An existing one is updated only when the response supplies
                            // new data.
                            TaxiCompany = registerCustomerResponseData.TaxiCompany?.Clone() as TaxiCompanyDetails;
                            _appDataRealm.Write(() =>
                            {
                                _appDataRealm.Add(TaxiCompany, false);
                            });
                        }
                        else
                        {
                            if (registerCustomerResponseData.TaxiCompany != null)
                                TaxiCompany.Update(registerCustomerResponseData.TaxiCompany, _appDataRealm);
                        }

                        /// save auth token
                        LoginSessionToken = registerCustomerResponseData.SessionToken?.Clone() as string;
                        // The gateway settings are cloned, while the payment method list is passed
                        // on as received.
                        paymentGatewaySettings = registerCustomerResponseData.DefaultPaymentGatewaySettings?.Clone() as PaymentGatewaySettings;
                        paymentTypes = registerCustomerResponseData?.PaymentMethods;

                        /// set alert message
                        if (response.Messages is { Length: > 0 })
                        {
                            // Messages are joined with "\n\r" between them; for example, ["A",
                            // "B"] becomes "A\n\rB".
                            foreach (var message in response.Messages)
                            {
                                alertMessage = string.IsNullOrWhiteSpace(alertMessage) ? message : alertMessage + "\n\r" + message;
                            }
                        }
                    }
                }
                else
                {
                    // A blank server error is replaced by the localized server_error string.
                    if (string.IsNullOrWhiteSpace(response.ErrorMessage))
                        alertMessage = Application.Context.Resources.GetString(Resource.String.server_error);
                    else
                        alertMessage = response.ErrorMessage?.Clone() as string;
                }
                //success
                if (response.Success)
                {
                    // On success, booking defaults are fetched first, and the caller is called
                    // back only from inside that callback. Its updatePaymentMethod result becomes
                    // the last argument.
                    RetrieveBookingDefaults(updatePaymentMethod =>
                    {
                        //show confirmation text
                        callbackAction?.Invoke(
                        response.Success,
                        alertMessage,
                        response.Success ? Customer : null,
                        doVerify,
                        respVerificationText,
                        paymentGatewaySettings,
                        paymentTypes,
                        updatePaymentMethod
                        );
                    });
                }
                else
                    callbackAction?.Invoke(false, alertMessage, null, false, null, null, null, false);
            };
            // A failed request reports false with every other argument null or false.
            request.OnFailed += (apiRequest) =>
            {
                callbackAction?.Invoke(false, null, null, false, null, null, null, false);
            };
            request.Execute(true);
        }
        #endregion
    }
}
