/*
 * Registers or unregisters the device's push token with the booking service and applies incoming
 * push messages to the matching active booking held by GlobalBookerModel. A push leads to one of
 * three outcomes: a reload of booking history, a request for the booking's full status, or an
 * in-place update of vehicle position and split payments followed by the booking's StatusUpdated
 * call.
 */
using System;
using System.Linq;
using NordeRo.GlobalBooker.Models;
using NordeRo.GlobalBooker.Networking;
using NordeRo.GlobalBooker.Networking.AppSession;
using NordeRo.GlobalBooker.RequestData;

namespace NordeRo.GlobalBooker.Managers
{
	public class PushNotificationsManager
	{
		#region Singleton

		static readonly Lazy<PushNotificationsManager> Lazy = new Lazy<PushNotificationsManager>(() => new PushNotificationsManager());

		public static PushNotificationsManager Instance => Lazy.Value;

		PushNotificationsManager()
		{
		}

		#endregion

		/// <summary>
		/// A null or empty token sends nothing. The request targets Android in the production
		/// environment, is sent even when logged out, and only logs on failure; the success handler
		/// takes no action.
		/// </summary>
		public void ConfigurePushNotificationsOnBase(string token, bool isRegistration)
        {
			if (String.IsNullOrEmpty(token))
				return;
				
			ConfigurePushNotificationsRequestData requestData = new ConfigurePushNotificationsRequestData()
			{
				Instruction = isRegistration ? PushNotificationInstruction.Register : PushNotificationInstruction.Unregister,
				Context = token,
				PushTarget = PushTarget.Android,
				PushEnvironment = PushEnvironment.Production
			};

            ConfigurePushNotificationsRequest request = new ConfigurePushNotificationsRequest(RequestType.HostHome, requestData)
            {
				Delegate = GlobalBookerModel.Instance,
                SendWhenLoggedOut = true
			};
			request.OnSuccess += (WebAPIRequest apiRequest, WebAPIResponse response) =>
			{
				if (response is ConfigurePushNotificationsResponse confResponse && (confResponse?.Success ?? false))
                {
                }
			};
			request.OnFailed += (WebAPIRequest apiRequest) =>
			{
                GlobalBookerModel.Instance.LogMessage("PushNotificationManager: Failed to register for push notifications on base.", LogType.Error, null, true);
            };
			request.Execute(true);
		}

        /// <summary>
        /// Matches the push's booking id against BkIdentifier, or against the user booking
        /// reference for roaming pushes; SingleOrDefault throws if more than one active booking
        /// matches.
        /// </summary>
        public void ProcessRemoteNotification(PushMessage push, bool isRoamingPush, bool isVehicleUpdate)
		{
			string bookingID = push.Details.BookingId;

			Booking booking =
				!isRoamingPush ?
					GlobalBookerModel.Instance.BookingHistory?.ActiveBookings?.Where(b => b.BkIdentifier == bookingID)
						.Select(b=> b)
						.SingleOrDefault()
					:
					GlobalBookerModel.Instance.BookingHistory?.ActiveBookings?.Where(b => b.Identifier.UserBookingReference == bookingID)
					.Select(b=> b)
					.SingleOrDefault();                                                
            
			// An unknown booking, which includes the case where no booking history is loaded,
			// makes the model fetch history again, passing true for non-roaming pushes. When
			// logged out, a found booking is left untouched.
			if (booking == null)
			{
                GlobalBookerModel.Instance.RetrieveBookingHistory(isRoamingPush == false);
			}
			else if (GlobalBookerModel.Instance.LoginState == LoginState.LoggedIn)
			{
				// A push carrying a set status that differs from the stored one ends here after
				// asking the model for a fresh status; a NotSet status falls through to the
				// in-place updates below.
				if (push.Details.BookingStatus != DispatchStatus.NotSet && push.Details.BookingStatus != booking.BookingStatus?.Status)
				{
					GlobalBookerModel.Instance.BookingStatusUpdate(booking, true);
					return; // will load new BookingStatus from base
				}

				if (booking.BookingStatus == null)
					booking.BookingStatus = new BookingStatus();
				
				if (isVehicleUpdate)
				{
					if (booking.BookingStatus.Vehicle == null)
						booking.BookingStatus.Vehicle = new VehicleDetails();

					// Vehicle data is applied only if the push's car time is later than the stored
					// last contact, which drops repeated or out-of-order pushes, and only while
					// the booking is Accepted or PickedUp.
					if (booking.BookingStatus.Vehicle.LastContactDateUTC < push.Details.LocalCarTime
					    && (booking.Status == DispatchStatus.Accepted || booking.Status == DispatchStatus.PickedUp))
						ProcessVehicleLocationStatusUpdate(push, booking);
				}

				// A non-empty split list replaces the stored split payments and marks the booking
				// as split; an empty or missing list leaves both unchanged.
				if (push.Details.Splits != null && push.Details.Splits.Length > 0)
				{
					booking.BookingStatus.IsSplitPayment = true;
					booking.BookingStatus.SplitPayments = push.Details.Splits.ToList();
				}

				// Called for every found booking while logged in, even when the push changed
				// nothing above.
				booking.StatusUpdated();
			}
		}
		
		/// <summary>
		/// Copies the push's status and label onto the booking and onto its BookingStatus, which
		/// must already exist.
		/// </summary>
		void ProcessBookingStatusNotification(PushMessage push, Booking booking)
		{
			booking.Status =  push.Details.BookingStatus;
			booking.StatusText = push.Details.BookingStatusLabel;
			booking.BookingStatus.Status = booking.Status;
			booking.BookingStatus.StatusText = booking.StatusText;
		}

		/// <summary>
		/// The car label fills both Name and Registration. Storing LocalCarTime as the last contact
		/// is what the time check in ProcessRemoteNotification compares the next push against.
		/// Vehicle must be non-null, which the caller ensures before calling.
		/// </summary>
		void ProcessVehicleLocationStatusUpdate(PushMessage push, Booking booking)
		{
			booking.BookingStatus.Vehicle.Name = push.Details.CarLabel;
			booking.BookingStatus.Vehicle.Registration = push.Details.CarLabel;
			
			if (booking.BookingStatus.Vehicle.GEOLocation == null)
				booking.BookingStatus.Vehicle.GEOLocation = new GEOLocation();
			
			booking.BookingStatus.Vehicle.GEOLocation.Latitude = push.Details.Latitude;
			booking.BookingStatus.Vehicle.GEOLocation.Longitude = push.Details.Longitude;
			booking.BookingStatus.Vehicle.VehicleETAInMinutes = push.Details.CarEtaInMinutes;
			booking.BookingStatus.Vehicle.LastContactDateUTC = push.Details.LocalCarTime;
		}
	}
}
