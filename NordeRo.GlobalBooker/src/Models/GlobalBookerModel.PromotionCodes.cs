/*
 * These methods wrap four low-priority web API requests for promotion data in callback-style calls
 * on the shared model. Each one sends its request. On a successful response of the expected type,
 * it first passes the payload to a Process method that updates model state. It then reads the
 * result back from that state (CustomerPromoCodes, PaybackCredit, ActiveBookingPromoCodes or
 * PromotionCampaign) and hands it to the callback. An unsuccessful response, or a call to the
 * second delegate, gives the callback null, and the null-conditional invoke lets callers pass no
 * callback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.Media;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Realms;
using Xamarin.Essentials;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Networking;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.NetworkInformation;
using NordeRo.GlobalBooker.Activities;
using NordeRo.GlobalBooker.Fragments;
using NordeRo.GlobalBooker.Networking.Registration;
using System.Runtime.Serialization.Formatters.Binary;
using Realms;
using Firebase.Iid;
using NordeRo.GlobalBooker.Helpers;
using NordeRo.GlobalBooker.Networking.Booking;
using NordeRo.GlobalBooker.Networking.Fleet;
using NordeRo.GlobalBooker.Networking.PromotionCode;
using Org.Apache.Http;
using Xamarin.Essentials;

namespace NordeRo.GlobalBooker.Models
{
    public partial class GlobalBookerModel : IWebAPIRequest
    {
        #region PromotionCodes
        /// <summary>
        /// ToList hands the caller a new list, so adding or removing entries does not change the
        /// model's collection.
        /// </summary>
        public void GetActivePromoCodes(Action<List<CustomerPromocode>> callbackAction)
        {
            RequestGetActivePromoCodes(WebAPIRequest.Priority.Low, (apiRequest, response) =>
            {
                if (response is GetActivePromoCodesResponse responseHandler)
                {
                    if (response.Success)
                    {
                        ProcessCustomerPromocodes(responseHandler.Response);

                        // Processing must come first, because this line reads the collection that
                        // ProcessCustomerPromocodes has just refreshed.
                        callbackAction?.Invoke(CustomerPromoCodes.CustomerPromocodes.ToList());
                    }
                    else
                        callbackAction?.Invoke(null);
                }

            }, apiRequest =>
            {
                // The second delegate receives only the request, with no response, so it can only
                // report null.
                callbackAction?.Invoke(null);
            });
        }
        public void GetPaybackCreditStatus(Action<string> callbackAction)
        {
            RequestGetPaybackCreditStatus(WebAPIRequest.Priority.Low, (apiRequest, response) =>
            {
                if (response is GetPaybackCreditStatusResponse responseHandler)
                {
                    if (response.Success)
                    {
                        ProcessPaybackCreditStatus(responseHandler.Response);

                        // Only the Description text of PaybackCredit reaches the callback, not the
                        // whole object.
                        callbackAction?.Invoke(PaybackCredit.Description);
                    }
                    else
                        callbackAction?.Invoke(null);
                }

            }, apiRequest =>
            {
                callbackAction?.Invoke(null);
            });
        }
        public void GetCurrentActivePromoCodes(Action<List<CurrentPromoCode>> callbackAction)
        {
            RequestGetActiveBookingPromoCodes(WebAPIRequest.Priority.Low, (apiRequest, response) =>
            {
                if (response is GetActiveBookingPromoCodesResponse responseHandler)
                {
                    if (response.Success)
                    {
                        ProcessActiveBookingPromocodes(responseHandler.Response);

                        // As with customer codes, the list is read after
                        // ProcessActiveBookingPromocodes has updated it.
                        callbackAction?.Invoke(ActiveBookingPromoCodes.CurrentPromotions.ToList());
                    }
                    else
                        callbackAction?.Invoke(null);
                }

            }, apiRequest =>
            {
                callbackAction?.Invoke(null);
            });
        }
        /// <summary>
        /// isHomeLocation picks the request variant, the processing mode, and which part of the
        /// stored campaign is returned.
        /// </summary>
        public void GetPromotionCampaignDetails(bool isHomeLocation, Action<PromotionCampaignDetails> callbackAction)
        {
            RequestGetPromotionCampaignDetails(isHomeLocation, WebAPIRequest.Priority.Low, (apiRequest, response) =>
            {
                if (response is GetPromotionCampaignDetailsResponse responseHandler)
                {
                    if (response.Success)
                    {
                        // A successful response is not enough: the payload must also be
                        // GetPromotionCampaignDetailsResponseData, otherwise null is reported.
                        if(responseHandler.Response is GetPromotionCampaignDetailsResponseData responseData)
                        { 
                            ProcessPromotionCampaignDetails(responseData.PromotionCampaign, isHomeLocation);
                            // For isHomeLocation true this returns HomeDetails, otherwise
                            // RoamingDetails; the result is null if PromotionCampaign is still
                            // unset.
                            callbackAction?.Invoke(isHomeLocation ? PromotionCampaign?.HomeDetails : PromotionCampaign?.RoamingDetails);
                        }
                        else
                            callbackAction?.Invoke(null);
                    }
                    else
                        callbackAction?.Invoke(null);
                }

            }, apiRequest =>
            {
                callbackAction?.Invoke(null);
            });
        }
        #endregion
    }
}
