/*
 * Sends server requests for customer verification, RidePay card bookings, service estimates,
 * split-payment invitations and account details, and stores the next Play Store version check in
 * local storage. Each request method builds request data, creates a request with this model as its
 * Delegate, attaches an OnSuccess handler and, in most methods, an OnFailed handler, then calls
 * Execute(true). Results go back through the caller's callback or, for split-payment invitations
 * and account checks, through model events. The handlers update shared model state: Customer,
 * AccountDetails, SplitBooking, and BookingHistory under _bookingHistoryLock, persisting through
 * the _appDataRealm and _customerRealm Realm instances.
 */
using System;
using System.Linq;
using System.Text;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Locations;
using Android.OS;
using AndroidX.Core.Content;
using Java.Interop;
using Microsoft.AppCenter.Analytics;
using NordeRo.GlobalBooker.Extensions;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Networking;
using NordeRo.GlobalBooker.Networking.Booking;
using NordeRo.GlobalBooker.Networking.Customer;
using NordeRo.GlobalBooker.Networking.Registration;
using NordeRo.GlobalBooker.RequestData;
using NordeRo.GlobalBooker.ResponseData;
using Newtonsoft.Json;
using Realms;
using Xamarin.Essentials;
using Exception = System.Exception;
using Object = Java.Lang.Object;
using Path = System.IO.Path;
using String = System.String;

namespace NordeRo.GlobalBooker.Models
{
    public partial class GlobalBookerModel : IWebAPIRequest
    {
        /// <summary>
        /// Asks the server to resend a verification code of the given type. The callback gets
        /// (true, null) on success, or false with a message to show.
        /// </summary>
        public void ResendVerification(string email, VerificationType verificationType, Action<bool, string> callbackAction)
        {
            var reqData = new ResendVerificationRequestData
            {
                Email = email?.Clone() as string,
                Type = verificationType
            };

            var request = new ResendVerificationRequest(RequestType.Default, reqData)
            {
                Delegate = this,
                SendWhenLoggedOut = true
            };

            request.OnSuccess += (apiRequest, response) =>
            {
                var message = string.Empty;

                if (response is ResendVerificationResponse resendVerificationResponse)
                {
                    if (resendVerificationResponse.Success)
                    {
                        // A Success flag alone is not enough: the payload must also be
                        // ResendVerificationResponseData, otherwise the caller is told to retry.
                        if (resendVerificationResponse.Response is ResendVerificationResponseData data)
                            callbackAction?.Invoke(true, null);
                        else
                            callbackAction?.Invoke(false, Android.App.Application.Context.Resources.GetString(Resource.String.please_retry_again));
                        return;
                    }

                    // The server's own error text is preferred; if it is null or whitespace, the
                    // generic retry resource string is used instead.
                    callbackAction?.Invoke(false, !string.IsNullOrWhiteSpace(response.ErrorMessage)
                        ? response.ErrorMessage
                        : Android.App.Application.Context.Resources.GetString(Resource.String.please_retry_again));
                }
            };

            request.OnFailed += apiRequest =>
            {
                // Transport-level failure reports false with the generic retry text.
                callbackAction?.Invoke(false, Android.App.Application.Context.Resources.GetString(Resource.String.please_retry_again));
            };

            request.Execute(true);
        }

        /// <summary>
        /// Sends the entered verification text together with a DeviceIdentifier. On success it
        /// creates or updates the model's Customer from the response and hands that Customer to the
        /// callback.
        /// </summary>
        public void VerifyCustomer(string email, VerificationType verificationType, string verificationText, Action<Customer, string> callbackAction)
        {
            var reqData = new VerifyCustomerRequestData
            {
                Email = email?.Clone() as string,
                Type = verificationType,
                EnteredVerificationText = verificationText?.Clone() as string,
                Device = new DeviceIdentifier()
            };

            var request = new VerifyCustomerRequest(RequestType.Default, reqData)
            {
                Delegate = this,
                SendWhenLoggedOut = true
            };

            request.OnSuccess += (apiRequest, response) =>
            {
                var message = string.Empty;

                if (response is VerifyCustomerResponse verificationResponse)
                {
                    if (verificationResponse.Success)
                    {
                        if (verificationResponse.Response is VerifyCustomerResponseData data)
                        {
                            message = data.Message?.Clone() as string;
                            // On the first successful verification there is no Customer yet, so
                            // one is built from the response and added to _appDataRealm inside a
                            // write transaction. Later verifications update the existing object
                            // instead.
                            if (Customer == null)
                            {
                                Customer = new Customer(data.Customer);
                                _appDataRealm.Write(() => { _appDataRealm.Add(Customer); });
                            }
                            else
                            {
                                // Because && binds tighter than ||, this condition reads (OAuth
                                // and provider user ID not blank) or not OAuth. An OAuth customer
                                // with a blank provider ID therefore leaves the stored Customer
                                // unchanged, though the callback still returns it.
                                if (data.Customer.IsOpenAuthCustomer &&
                                    !string.IsNullOrWhiteSpace(data.Customer.OAuthProviderUserID) ||
                                    !data.Customer.IsOpenAuthCustomer)
                                {
                                    Customer.Update(data.Customer, _appDataRealm);
                                }
                            }
                        }
                    }
                    else
                    {
                        // On failure, the server's ErrorMessage is used, or the server_error
                        // resource string when that message is blank.
                        if (string.IsNullOrWhiteSpace(response?.ErrorMessage))
                            message = Android.App.Application.Context.Resources.GetString(Resource.String.server_error);
                        else
                            message = response?.ErrorMessage?.Clone() as string;
                    }

                    // The callback receives Customer only when Success is true. If Success is true
                    // but the payload has the wrong type, it gets the current Customer, which may
                    // be null, with an empty message.
                    callbackAction?.Invoke(response.Success ? Customer : null, message);
                }
            };

            request.OnFailed += apiRequest =>
            {
                callbackAction?.Invoke(null, Android.App.Application.Context.Resources.GetString(Resource.String.please_retry_again));
            };

            request.Execute(true);
        }

        public void SavePlayStoreVersionToLocalStorage(string playStoreVersion)
        {
            // Stores the raw version string under LatestPlayStoreVersion.
            // GetPlayStoreVersionFromLocalStorage reads it back with the same key and flag.
            LORRIRIAStorageManager.Instance.Set<string>(StorageKeys.LatestPlayStoreVersion, playStoreVersion, true);
        }

        public void SaveNextVersionUpdateToLocalStorage(DateTime nextVersionUpdate)
        {
            // Stores the time one week after the given date, not the date itself. For example,
            // passing the current time makes the next check due seven days later. ToBinary keeps
            // the DateTimeKind, and the long is saved as decimal text.
            LORRIRIAStorageManager.Instance.Set<string>(StorageKeys.NextVersionUpdateCheck,
                nextVersionUpdate.AddDays(7).ToBinary().ToString(), true);
        }

        public string GetPlayStoreVersionFromLocalStorage()
        {
            return LORRIRIAStorageManager.Instance.Get<string>(StorageKeys.LatestPlayStoreVersion, true);
        }

        public DateTime GetNextTimeVersionUpdateFromLocalStorage()
        {
            // Reverses SaveNextVersionUpdateToLocalStorage by parsing the stored decimal text back
            // into a long for DateTime.FromBinary. Text that is not numeric makes long.Parse
            // throw.
            var nextVersionUpdate = LORRIRIAStorageManager.Instance.Get<string>(StorageKeys.NextVersionUpdateCheck, true);
            if (!string.IsNullOrWhiteSpace(nextVersionUpdate))
                return DateTime.FromBinary(long.Parse(nextVersionUpdate));
            // With nothing stored, DateTime.MinValue is returned. It is earlier than any real
            // time, so a check is always due.
            return DateTime.MinValue;
        }

        /// <summary>
        /// Turns an existing order into a card-paid RidePay booking and returns the resulting
        /// history booking plus any server prompt. The card must not be null, because
        /// card.CardObject is read directly. CardID falls back to 0 without a card object, and
        /// AccountId falls back to an empty string without AccountDetails.
        /// </summary>
        public void CreateRidePayBooking(CreditCardRegistration card, int orderId, Action<string, Booking> callbackAction)
        {
            var bookingRequestData = new CreateRidePayBookingRequestData
            {
                AccountId = AccountDetails?.ID ?? string.Empty,
                OrderID = orderId,
                CardID = card.CardObject != null ? card.CardObject.TokenID : 0
            };

            var request = new CreateRidePayBookingRequest(RequestType.Default, bookingRequestData)
            {
                Delegate = this,
                SendWhenLoggedOut = false
            };

            request.OnSuccess += (apiRequest, response) =>
            {
                if (response is CreateRidePayBookingResponse bookingResponse)
                {
                    if (response.Success)
                    {
                        if (bookingResponse.Response is CreateRidePayBookingResponseData responsedata)
                        {
                            Booking historyBooking = null;
                            // BookingHistory is shared with other model code, so lookups and
                            // changes happen under _bookingHistoryLock.
                            lock (_bookingHistoryLock)
                            {
                                // A booking already in ActiveBookings with the same Identifier is
                                // updated in place. Otherwise the response booking is added to
                                // history and to _customerRealm through AddBooking, and that
                                // result is returned.
                                historyBooking = this.BookingHistory?.ActiveBookings
                                    ?.FirstOrDefault(b => b.Identifier.Equals(responsedata.Booking?.Identifier));
                                if (historyBooking != null)
                                {
                                    //update card
                                    historyBooking.Card = card?.Clone() as CreditCardRegistration;
                                    // The security code, status and status text come from the
                                    // server response. The payment method is forced to Card
                                    // because this request always pays by card.
                                    historyBooking.RCCISecurityCode = responsedata.Booking.RCCISecurityCode?.Clone() as string;
                                    historyBooking.PaymentMethod = BookingPaymentMethod.Card;
                                    historyBooking.Status = responsedata.Booking.Status;
                                    historyBooking.StatusText = responsedata.Booking?.StatusText?.Clone() as string;

                                    //update FrozenBooking
                                    var frozenBooking = new FrozenBooking(historyBooking);
                                    try
                                    {
                                        // Stored bookings are matched on BkIdentifier against the
                                        // inner Identifier.Identifier value, not on the Identifier
                                        // object.
                                        var storedBooking = _customerRealm.All<Booking>()
                                            .FirstOrDefault(b => b.BkIdentifier == historyBooking.Identifier.Identifier);
                                        if (storedBooking != null)
                                        {
                                            // The Realm write is wrapped in a transaction. If an
                                            // exception occurs before Commit, disposing the
                                            // uncommitted transaction rolls the change back.
                                            using (var trans = _customerRealm.BeginWrite())
                                            {
                                                storedBooking.FrozenBooking = JsonConvert.SerializeObject(frozenBooking);
                                                storedBooking.Status = responsedata.Booking.Status;
                                                trans.Commit();
                                            }
                                        }
                                    }
                                    catch (Exception exception)
                                    {
                                        // Persistence errors are only written to the console, so
                                        // the callback below still runs with the in-memory
                                        // booking.
                                        System.Console.WriteLine(exception);
                                    }
                                }
                                else
                                    historyBooking = this.BookingHistory?.AddBooking(responsedata.Booking, _customerRealm);
                            }

                            //get user prompt from server response
                            string userPrompt = string.Empty;
                            // Non-blank server messages are joined with "\n\r" between them. For
                            // example, ["A", "", "B"] becomes "A\n\rB". The response Message is
                            // used only when Messages is null or empty; an array holding only
                            // blanks yields an empty prompt.
                            if (response.Messages?.Length > 0)
                            {
                                var sb = new StringBuilder();
                                foreach (var item in response.Messages)
                                {
                                    if (string.IsNullOrWhiteSpace(item)) continue;
                                    sb.Append(!string.IsNullOrWhiteSpace(sb.ToString()) ? "\n\r" + item : item);
                                }

                                if (!string.IsNullOrWhiteSpace(sb?.ToString()))
                                    userPrompt = sb.ToString();
                            }
                            else if (!string.IsNullOrWhiteSpace((response.Response as CreateBookingResponseData)?.Message))
                                userPrompt = ((CreateBookingResponseData)response.Response)?.Message;

                            // On success the booking may still be null if AddBooking returned null
                            // or BookingHistory is null.
                            callbackAction?.Invoke(userPrompt, historyBooking);
                        }
                    }
                    else
                    {
                        // On an unsuccessful response, the server's error text wins over the
                        // generic RidePay creation error. The booking argument is null.
                        var errormessage = Android.App.Application.Context.Resources.GetString(Resource.String.ridepay_booking_creation_error);
                        if (!string.IsNullOrWhiteSpace(response.ErrorMessage))
                            errormessage = response.ErrorMessage;

                        callbackAction?.Invoke(errormessage, null);
                    }
                }
            };

            request.OnFailed += apiRequest =>
            {
                // Transport failure always uses the generic RidePay creation error text.
                callbackAction?.Invoke(Android.App.Application.Context.Resources.GetString(Resource.String.ridepay_booking_creation_error), null);
            };

            request.Execute(true);
        }

        public void GetServiceEstimate(Booking serviceBooking, int flags,
            Action<ServiceEstimateResponseData, GetServiceEstimateRequest> callbackAction)
        {
            // A clone of the booking is sent with the caller's flags. The callback always receives
            // the request object, so the caller can tell which request produced the answer.
            var reqdata = new GetServiceEstimateRequestData {Booking = serviceBooking.Clone() as Booking, Flags = flags};
            var request = new GetServiceEstimateRequest(RequestType.Default, reqdata) {Delegate = this};

            request.OnSuccess += (apiRequest, response) =>
            {
                if (response is GetServiceEstimateResponse serviceEstimateResponse)
                {
                    if (response.Success)
                    {
                        if (serviceEstimateResponse.Response is ServiceEstimateResponseData responsedata)
                        {
                            // Takes the larger of ExcTolls and IncTolls, using IncTolls when they
                            // are equal or ExcTolls is null. The estimate is returned only if that
                            // value is above zero. For example, ExcTolls 0 and IncTolls 4.5 give
                            // 4.5, so the data is returned; both 0 gives null.
                            var tolls = responsedata?.ExcTolls > responsedata?.IncTolls
                                ? responsedata?.ExcTolls
                                : responsedata?.IncTolls;
                            callbackAction?.Invoke(tolls > 0 ? responsedata : null, request);
                        }
                        else callbackAction?.Invoke(null, request);
                    }
                    else callbackAction?.Invoke(null, request);
                }
            };

            // Any transport failure is reported as a null estimate.
            request.OnFailed += apiRequest => { callbackAction?.Invoke(null, request); };

            request.Execute(true);
        }

        /// <summary>
        /// Looks up the booking behind a split-payment invitation token. Results go only through
        /// events: OnLogonPromptForSplitPaymentBooking when isLogon is true, otherwise
        /// OnPromptForSplitPaymentBooking. isLogon also sets SendWhenLoggedOut.
        /// </summary>
        public void SubmitSplitPaymentJoinBooking(string splitPaymentToken, bool isLogon = false)
        {
            var reqdata = new GetSplitPaymentBookingDetailsRequestData()
            {
                Token = splitPaymentToken,
                Device = new DeviceIdentifier(),
            };

            var request = new GetSplitPaymentBookingDetailsRequest(RequestType.Default, reqdata)
            {
                Delegate = this, 
                SendWhenLoggedOut = isLogon
            };

            request.OnSuccess += (apiRequest, response) =>
            {
                if (response is GetSplitPaymentBookingDetailsResponse splitResponse)
                {
                    if (response.Success)
                    {
                        if (splitResponse.Response is SplitPaymentBookingResponseData responsedata)
                        {
                            // Nothing happens, and no event is raised, when the response carries
                            // no booking identifier.
                            if (responsedata?.Booking?.Identifier != null)
                            {
                                var booking = responsedata?.Booking;
                                if (booking != null)
                                {
                                    // The fetched booking is marked as a split payment and set to
                                    // Invitation status before the user decides.
                                    booking.IsSplitPayment = true;
                                    booking.Status = DispatchStatus.Invitation;
                                    // The split entry whose token matches exactly, using ordinal
                                    // case-sensitive comparison, is claimed by the current
                                    // CustomerID. Customer must therefore be set when a match
                                    // exists. The list, including that change, is then
                                    // re-serialized into SplitPaymentsJson.
                                    var list = booking?.SplitPaymentsList?.ToList();
                                    var spl = list?.FirstOrDefault(spl =>
                                        string.CompareOrdinal(spl.Token, splitPaymentToken) == 0);
                                    if (spl != null)
                                        spl.UserID = Customer.CustomerID;

                                    booking.SplitPaymentsJson = JsonConvert.SerializeObject(list);

                                    // Only a booking the user does not own is stored in
                                    // SplitBooking and announced, with a null prompt. If
                                    // BookingOwner is true or null, no event is raised.
                                    if (booking?.BookingOwner == false)
                                    {
                                        this.SplitBooking = booking;

                                        if (isLogon)
                                            OnLogonPromptForSplitPaymentBooking?.Invoke(this, null);
                                        else
                                            OnPromptForSplitPaymentBooking?.Invoke(this, null);
                                    }
                                }
                                else
                                {
                                    var userPrompt = string.Empty;
                                    if (response.Messages?.Length > 0)
                                    {
                                        var sb = new StringBuilder();
                                        foreach (var item in response.Messages)
                                        {
                                            if (string.IsNullOrWhiteSpace(item)) continue;
                                            sb.Append(!string.IsNullOrWhiteSpace(sb.ToString()) ? "\n\r" + item : item);
                                        }

                                        if (!string.IsNullOrWhiteSpace(sb?.ToString()))
                                            userPrompt = sb.ToString();
                                    }

                                    if (!string.IsNullOrWhiteSpace(userPrompt))
                                    {
                                        if (isLogon)
                                            OnLogonPromptForSplitPaymentBooking?.Invoke(this, userPrompt);
                                        else
                                            OnPromptForSplitPaymentBooking?.Invoke(this, userPrompt);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // For an unsuccessful response, the prompt is the joined non-blank
                        // Messages when the payload is SplitPaymentBookingResponseData, and
                        // ErrorMessage otherwise. An event is raised only if that prompt is not
                        // blank.
                        var userPrompt = string.Empty;
                        if (splitResponse.Response is SplitPaymentBookingResponseData)
                        {
                            if (response.Messages?.Length > 0)
                            {
                                var sb = new StringBuilder();
                                foreach (var item in response.Messages)
                                {
                                    if (string.IsNullOrWhiteSpace(item)) continue;
                                    sb.Append(!string.IsNullOrWhiteSpace(sb.ToString()) ? "\n\r" + item : item);
                                }

                                if (!string.IsNullOrWhiteSpace(sb?.ToString()))
                                    userPrompt = sb.ToString();
                            }
                        }
                        else
                            userPrompt = splitResponse.ErrorMessage;

                        if (!string.IsNullOrWhiteSpace(userPrompt))
                        {
                            if (isLogon)
                                OnLogonPromptForSplitPaymentBooking?.Invoke(this, userPrompt);
                            else
                                OnPromptForSplitPaymentBooking?.Invoke(this, userPrompt);
                        }
                    }
                }
            };

            request.Execute(true);
        }

        /// <summary>
        /// Sends the user's accept or reject decision for a split-payment token. The matching entry
        /// in the caller's booking is changed before sending. On acceptance the booking is added to
        /// history and a status update is triggered.
        /// </summary>
        public void SubmitSplitPaymentBookingDecisionResponse(Booking booking, string token,
            SplitPaymentRequestStatusType requestStatus, Action<bool, string, Booking> callbackAction,
            EventHandler<Booking> onStatusUpdateEventHandler = null)
        {
            var splitPaymentRequestStatus = requestStatus;
            // This assignment changes the caller's booking object itself, so the serialized
            // details sent to the server already carry the new status.
            var spl = booking?.SplitPaymentsList?.FirstOrDefault(spl => string.CompareOrdinal(spl.Token, token) == 0);
            if (spl != null)
                spl.RequestStatus = splitPaymentRequestStatus;

            var splitPaymentDetailsJson = JsonConvert.SerializeObject(booking?.SplitPaymentsList?.ToList());
            var reqdata = new UpdateSplitPaymentRequestData()
            {
                Token = token,
                Status = splitPaymentRequestStatus,
                Device = new DeviceIdentifier(),
                BookingDetailsJson = splitPaymentDetailsJson,
            };

            var request = new UpdateSplitPaymentRequest(RequestType.Default, reqdata)
            {
                Delegate = this,
                SendWhenLoggedOut = false
            };

            request.OnSuccess += (apiRequest, response) =>
            {
                var userPrompt = string.Empty;
                if (response is UpdateSplitPaymentResponse splitResponse)
                {
                    if (response.Success && splitResponse.Response is UpdateSplitBookingResponseData accountBooking)
                    {
                        // A successful rejection reports (true, null, null) and adds nothing to
                        // history.
                        if (requestStatus == SplitPaymentRequestStatusType.Rejected)
                        {
                            callbackAction?.Invoke(true, null, null);
                        }
                        else
                        {
                            // Any status other than Rejected is treated as acceptance. The
                            // matching entry gets the current CustomerID and Accepted status,
                            // which requires Customer to be set, and the list is re-serialized
                            // into SplitPaymentsJson.
                            booking.IsSplitPayment = true;
                            var list = booking?.SplitPaymentsList?.ToList();
                            var spl = list?.FirstOrDefault(spl =>
                                string.CompareOrdinal(spl.Token, token) == 0);
                            if (spl != null)
                            {
                                spl.UserID = Customer.CustomerID;
                                spl.UserID = Customer.CustomerID;
                                spl.RequestStatus = SplitPaymentRequestStatusType.Accepted;
                                booking.SplitPaymentsJson = JsonConvert.SerializeObject(list);
                            }

                            Booking updatedBooking = null;
                            lock (_bookingHistoryLock)
                            {
                                // AddSplitBooking returns the history copy of the booking. That
                                // copy, not the caller's object, is what gets events and is passed
                                // back.
                                updatedBooking =
                                    this.BookingHistory.AddSplitBooking(booking, this._customerRealm);
                            } 
                            
                            // The prompt is built from the joined non-blank Messages, or from the
                            // response Message when Messages is null or empty.
                            if (response.Messages?.Length > 0)
                            {
                                var sb = new StringBuilder();
                                foreach (var item in response.Messages)
                                {
                                    if (string.IsNullOrWhiteSpace(item)) continue;
                                    sb.Append(!string.IsNullOrWhiteSpace(sb.ToString())
                                        ? "\n\r" + item
                                        : item);
                                }

                                if (!string.IsNullOrWhiteSpace(sb?.ToString()))
                                    userPrompt = sb.ToString();
                            }
                            else if (!string.IsNullOrWhiteSpace(accountBooking.Message))
                                userPrompt = accountBooking.Message;


                            // The caller's handler is attached before BookingStatusUpdate runs, so
                            // it sees the status update triggered next. A null handler adds
                            // nothing.
                            updatedBooking.OnStatusUpdate += onStatusUpdateEventHandler;
                            this.BookingStatusUpdate(updatedBooking, false); //trigger status update
                            callbackAction?.Invoke(true, userPrompt, updatedBooking);
                        }
                    }
                    else
                    {
                        // An unsuccessful response, or a payload of another type, reports false
                        // with the split_payment_update_failed text.
                        callbackAction?.Invoke(false,
                            Android.App.Application.Context.Resources.GetString(Resource.String.split_payment_update_failed),
                            null);
                        return;
                    }
                } else
                    callbackAction?.Invoke(false,
                        Android.App.Application.Context.Resources.GetString(Resource.String.split_payment_update_failed),
                        null);
            };

            request.OnFailed += apiRequest =>
            {
                // Transport failure reports the same split_payment_update_failed text as a
                // rejected response.
                callbackAction?.Invoke(false,
                    Android.App.Application.Context.Resources.GetString(Resource.String.split_payment_update_failed),
                    null);
            };

            request.Execute(true);
        }

        /// <summary>
        /// Fetches the account, stores a clone in AccountDetails and, when asked to or when
        /// Customer is flagged for revalidation, authenticates it. It then compares its fields with
        /// what the server says the account requires. Results are reported through
        /// AccountReValidationRequired, AccountAuthenticationRequired and AccountDetailsChanged,
        /// not through the callback.
        /// </summary>
        public void GetAccountDetails(bool performAuthentication, Action<GetAccountRequiredDetailsResponseData, string> callbackAction)
        {
            var reqData = new GetAccountDetailsRequestData();
            var request = new GetAccountDetailsRequest(RequestType.Default, reqData) {Delegate = this};

            request.OnSuccess += (apiRequest, response) =>
            {
                if (response is GetAccountDetailsResponse accountResponse)
                {
                    if (response.Success)
                    {
                        if (accountResponse?.Response is GetAccountDetailsResponseData responsedata)
                        {
                            this.AccountDetails = responsedata.Account?.Clone() as AccountDetails;
                            if (this.AccountDetails != null)
                            {
                                // The RevalidateAccount flag is cleared before authenticating, so
                                // a later call does not repeat the check unless it is set again.
                                // Customer must be non-null whenever performAuthentication is
                                // true.
                                if (performAuthentication || Customer?.RevalidateAccount == true)
                                {
                                    Customer.RevalidateAccount = false;
                                    AuthenticateAccount(this.AccountDetails, (success, message) =>
                                    {
                                        // A failed authentication marks the account for
                                        // revalidation and raises AccountAuthenticationRequired
                                        // without checking required details.
                                        if (!success)
                                        {
                                            this.AccountReValidationRequired = true;
                                            this.AccountAuthenticationRequired?.Invoke(this, null);
                                        }
                                        else
                                        {
                                            this.GetRequiredDetailsForAccount(this.AccountDetails,
                                                (requiredAccountDetails, s) =>
                                                {
                                                    // Validation is needed whenever a stored field
                                                    // disagrees with the server's requirement. This
                                                    // covers account PIN, user number and user PIN that
                                                    // are blank but required, or present but no longer
                                                    // required, and a cost centre that is blank but
                                                    // required. For example, an AccountPIN of "  " trims
                                                    // to blank, so with AccountPinRequired true this is
                                                    // true. requiredAccountDetails must be non-null
                                                    // here.
                                                    var validationRequired =
                                                        string.IsNullOrWhiteSpace(AccountDetails?.AccountPIN?.Trim()) &&
                                                                requiredAccountDetails.AccountPinRequired == true ||
                                                            (!string.IsNullOrWhiteSpace(AccountDetails?.AccountPIN
                                                                 ?.Trim()) &&
                                                             requiredAccountDetails.AccountPinRequired == false) ||
                                                            string.IsNullOrWhiteSpace(AccountDetails?.UserNumber
                                                                ?.Trim()) &&
                                                                requiredAccountDetails.UserNumberRequired == true ||
                                                            (!string.IsNullOrWhiteSpace(AccountDetails?.UserNumber
                                                                 ?.Trim()) &&
                                                             requiredAccountDetails.UserNumberRequired == false) ||
                                                            string.IsNullOrWhiteSpace(AccountDetails?.UserPIN?.Trim()) &&
                                                                requiredAccountDetails.UserPinRequired == true ||
                                                            (!string.IsNullOrWhiteSpace(AccountDetails?.UserPIN?.Trim()) &&
                                                             requiredAccountDetails.UserPinRequired == false) ||
                                                            string.IsNullOrWhiteSpace(AccountDetails?.CostCentreName) &&
                                                            requiredAccountDetails.CostCentreRequired == true;

                                                    // The local ExternallyVerified value is replaced by
                                                    // the server's only when one is false and the other
                                                    // true. A null local value is left as it is.
                                                    if (AccountDetails?.ExternallyVerified == false &&
                                                        requiredAccountDetails != null &&
                                                        requiredAccountDetails.ExternallyVerified == true ||
                                                        AccountDetails?.ExternallyVerified == true &&
                                                        requiredAccountDetails?.ExternallyVerified == false)
                                                        AccountDetails.ExternallyVerified =
                                                            requiredAccountDetails?.ExternallyVerified;

                                                    // RequiresCoPayment follows the same rule: it is
                                                    // copied only when the local and server values are
                                                    // opposite non-null booleans.
                                                    if (AccountDetails?.RequiresCoPayment == false &&
                                                        requiredAccountDetails != null &&
                                                        requiredAccountDetails.RequiresCoPayment == true ||
                                                        AccountDetails?.RequiresCoPayment == true &&
                                                        requiredAccountDetails?.RequiresCoPayment == false)
                                                        AccountDetails.RequiresCoPayment =
                                                            requiredAccountDetails?.RequiresCoPayment;

                                                    // The flag is written on every pass, so a successful
                                                    // check clears an earlier revalidation requirement.
                                                    this.AccountReValidationRequired = validationRequired;

                                                    // Revalidation takes priority. An
                                                    // OrderNumberRequired mismatch is applied, saved
                                                    // through UpdateAccountDetails with a clone, and
                                                    // announced only when no revalidation is needed.
                                                    if (validationRequired)
                                                    {
                                                        this.AccountAuthenticationRequired?.Invoke(this, null);
                                                    }
                                                    else if (AccountDetails?.OrderNumberRequired !=
                                                                      requiredAccountDetails?.OrderNumberRequired)
                                                    {
                                                        AccountDetails.OrderNumberRequired =
                                                            requiredAccountDetails.OrderNumberRequired;
                                                        UpdateAccountDetails(this.AccountDetails?.Clone() as AccountDetails, null);
                                                        this.AccountDetailsChanged?.Invoke(this, null);
                                                    }
                                                });
                                        }
                                    });
                                }
                            }
                        }
                    }
                    else
                    {
                        // An unsuccessful response clears the stored account and raises
                        // AccountDetailsChanged so listeners see that no account is available.
                        this.AccountDetails = null;
                        AccountDetailsChanged?.Invoke(this, null);
                    }
                }
            };

            request.Execute(true);
        }
    }
}
