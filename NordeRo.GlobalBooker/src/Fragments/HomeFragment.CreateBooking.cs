/*
 * Builds the list of booking-feature cards for the carousel and drives a booking from submission
 * to the trip status screen. BindBookingFeatures copies the configured features and drops each one
 * that the current fleet, payment method, remarks setup or home/roaming mode does not support.
 * CreateBooking checks the trip distance, sends the user to fill in pickup data fields, and runs
 * payment-specific steps before handing off to CreateFutureBooking or CreateCurrentBooking.
 * ConfirmBooking's callback clears the form and calls ShowTripSummary, which opens the status
 * activity once per open of the _canLoadDetails gate held under _bookingDetailsLock. CurBooking,
 * _serviceDetails and _dataFieldsChecked are shared across these steps.
 */
using Android.Gms.Maps.Model;
using Android.Graphics;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using Android.OS;
using Android.Views;
using NordeRo.GlobalBooker.Adapters;
using NordeRo.GlobalBooker.Helpers;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;
using Xamarin.Essentials;
using Android.Gms.Maps;
using System;
using Android.Widget;
using Android.Content;
using System.Text;
using Android.Content.Res;

using Java.Lang;
using System.Linq;
using System.Collections.Generic;
using Android.Gms.Maps.Model;
using Xamarin.Essentials;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Fragments.DialogFragments;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Helpers;
using Android.Gms.Maps;
using Android.Widget;
using ImageView = Android.Widget.ImageView;
using Android.Gms.Maps.Model;

namespace NordeRo.GlobalBooker.Fragments
{
	public partial class HomeFragment : AndroidX.Fragment.App.Fragment, IOnMapReadyCallback, GoogleMap.IOnCameraMoveListener, GoogleMap.IOnCameraIdleListener, GoogleMap.IOnMyLocationButtonClickListener, GoogleMap.IOnCameraMoveStartedListener, IBackButton
	{
		private void BindBookingFeatures()
		{
			// Settings for the booking's fleet, matched by ordinal identifier comparison. This is
			// null when there are no service details or no match, and most checks below then treat
			// the fleet option as off.
			FleetServiceSettings fleetSettings = _serviceDetails?.FleetSettings?.FirstOrDefault(fs => string.CompareOrdinal(fs.Identifier, BookingFleet()?.Identifier) == 0);
            List<BookingFeature> bookingFeatures = new List<BookingFeature>();
            // Features are cloned so that removing items from this list never changes the shared
            // app configuration. A null BookingFeatures list gives no features.
            foreach (BookingFeature bookingFeature in GlobalBookerModel.Instance.AppConfiguration?.BookingFeatures ?? Enumerable.Empty<BookingFeature>())
				bookingFeatures.Add(bookingFeature.Clone() as BookingFeature);
            // Fare estimate is kept only when the service explicitly enables it. Null service
            // details or settings remove it.
            if (_serviceDetails?.ServiceSettings?.EstimateFareEnabled != true)
            {
                BookingFeature fareEstimate = bookingFeatures.FirstOrDefault((bf) =>
                {
                    return bf.BookingFeatureType == BookingFeatureType.FareEstimate;
                });
                if (fareEstimate != null)
                    bookingFeatures.Remove(fareEstimate);
            }

            // Tips need both card payment and tips enabled for the fleet. A null booking has no
            // payment method, so tips are removed then too.
            if (CurBooking?.PaymentMethod != BookingPaymentMethod.Card || !(fleetSettings?.TipsEnabled ?? false))
			{
                BookingFeature tips = bookingFeatures.FirstOrDefault((bf) =>
				{
					return bf.BookingFeatureType == BookingFeatureType.Tips;
				});
				if (tips != null)
					bookingFeatures.Remove(tips);
			}

            List<FleetDetails> fleets = _serviceDetails?.GetActiveFleetsForArea(_hostConfiguration?.Fleets);
			// The car type card goes only when the fleet list is known and no fleet has car types.
			// An empty list counts: Any is false, so the card is removed. A null list keeps the
			// card.
			if (fleets != null && !fleets.Any((f) => f.CarTypes?.Count > 0))
			{
                BookingFeature carType = bookingFeatures.FirstOrDefault((bf) =>
				{
					return bf.BookingFeatureType == BookingFeatureType.CarType;
				});
				if (carType != null)
					bookingFeatures.Remove(carType);
			}

			bool remarksAvailable = false;
			// Remarks stay available if the home or roaming pickup remark list has any entries, or
			// failing that, if free-form remarks are allowed.
			IList<NameIdentifierPair> remarks = IsHomeBooking() ? GlobalBookerModel.Instance.HomeRemarks?.Pickup : GlobalBookerModel.Instance.RoamingRemarks?.Pickup;
			remarksAvailable = remarks?.Count > 0;
			if (!remarksAvailable)
			{
				CustomerBookingDefaults bookingDefaults = IsHomeBooking() ? GlobalBookerModel.Instance.HomeBookingDefaults : GlobalBookerModel.Instance.RoamingBookingDefaults;
				remarksAvailable = bookingDefaults?.AllowFreeFormRemarks ?? false;
			}
			if (!remarksAvailable)
			{
                BookingFeature remark = bookingFeatures.FirstOrDefault((bf) =>
				{
					return bf.BookingFeatureType == BookingFeatureType.Remarks;
				});
				if (remark != null)
					bookingFeatures.Remove(remark);
			}
			
			// A payment method choice needs at least two methods. For example, a fleet with one
			// method (Count 1) loses the card, as does a fleet with no list.
			if ((fleetSettings?.PaymentMethods == null) || fleetSettings?.PaymentMethods?.Count <= 1)
			{
                BookingFeature paymentMethod = bookingFeatures.FirstOrDefault((bf) =>
				{
					return bf.BookingFeatureType == BookingFeatureType.PaymentMethod;
				});
				if (paymentMethod != null)
					bookingFeatures.Remove(paymentMethod);
			}
			
			// Bidding needs the fleet option and a positive estimate. An estimate of 0 or a
			// missing price makes the comparison false, so the bid card is removed.
			if ((fleetSettings?.FixedPriceBidEnabled != true) || !(CurBooking?.Price?.Estimate > 0f))
			{
                BookingFeature bid = bookingFeatures.FirstOrDefault((bf) =>
				{
					return bf.BookingFeatureType == BookingFeatureType.Bid;
				});
				if (bid != null)
					bookingFeatures.Remove(bid);
			}
			
			// Preferred service is removed for non-card payment, but for card payment only when
			// the fleet explicitly disables it. Null fleet settings compare as not false and keep
			// it.
			if (CurBooking?.PaymentMethod != BookingPaymentMethod.Card || fleetSettings?.PreferredServiceEnabled == false)
			{
                BookingFeature preferredService = bookingFeatures.FirstOrDefault((bf) =>
				{
					return bf.BookingFeatureType == BookingFeatureType.PreferredService;
				});
				if (preferredService != null)
					bookingFeatures.Remove(preferredService);
			}
			
			// Promo codes are removed for roaming bookings or when the app configuration
			// explicitly turns them off. A null configuration keeps them on home bookings.
			if (GlobalBookerModel.Instance.AppConfiguration?.PromocodeEnabled == false || !IsHomeBooking())
			{
                BookingFeature promo = bookingFeatures.FirstOrDefault((bf) =>
				{
					return bf.BookingFeatureType == BookingFeatureType.PromoCode;
				});
				if (promo != null)
					bookingFeatures.Remove(promo);
			}

			// OrderBy is a stable sort, so features with equal Order keep their configured order.
			bookingFeatures = bookingFeatures?.OrderBy((bf) => bf.Order).ToList();
			// The existing list is emptied and refilled rather than replaced, so every holder of
			// this list reference sees the new features.
			_bookingFeatures?.Clear();
			_bookingFeatures?.AddRange(bookingFeatures);
			_rvCarousel.Invalidate();
			// Old card views are dropped and the scroll listener reset before the adapter is
			// notified, so the carousel rebuilds from its first item.
			_rvCarousel?.RemoveAllViews();
			_onScrollListener.Reset();
			_carousalCardAdapter?.NotifyDataSetChanged();
		}

        private void ConfirmBooking()
		{
			FleetDetails fleet = BookingFleet();
			// Uses the same ordinal identifier match as BindBookingFeatures. The confirm screen
			// gets null settings if no fleet matches.
			FleetServiceSettings fleetServiceSettings = _serviceDetails?.FleetSettings?.FirstOrDefault(fs => string.CompareOrdinal(fs.Identifier, fleet?.Identifier) == 0);

			// The confirm screen receives the booking, ETA, fleet and service settings, remarks
			// and data-field state. Its callback runs with the created booking and the fragment to
			// remove.
			FragmentsManager.Instance.AddFragment((AppCompatActivity)Activity, Resource.Id.frameContainer, new ConfirmBookingFragment(CurBooking, _eta, fleetServiceSettings, _serviceDetails, _remarks, _dataFieldsChecked, (newBooking, confirmBookingFragment) => 
			{
				// The confirm screen is removed and the booking form cleared before the status screen
				// starts, so that Back from the status screen does not return to a stale booking form.
				FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, confirmBookingFragment);
				OnClearBooking(null, null);

                // With split bookings on, the child booking at index 0 replaces the parent
                // where the trip is tracked.
                if (GlobalBookerModel.Instance.ZoneSettings?.SplitBookingEnabled == true && newBooking.ChildBookings?.Count > 0)
                {
                    Booking splitParentBooking = newBooking;
                    Booking childBooking = newBooking.ChildBookings[0];

					// CurBooking takes the child booking's trip, and the markers and preferred
					// driver below are refreshed from it.
					CurBooking = new BookingDetails { Fleet = childBooking.Fleet, CarType = childBooking.CarType, Pickup = childBooking.Pickup, Destination = childBooking.Destination, PaymentMethod = childBooking.PaymentMethod };

					UpdateMarkers();
					UpdatePreferredDriver();

					// The status screen is driven by the child booking rather than the split
					// parent.
					ShowTripSummary(childBooking);
                }
				else
				{
					ShowTripSummary(newBooking);
                }
			}), false);
		}

		private void ShowTripSummary(Booking booking)
		{
            // FinishedBooking is stored before the gate below, so it is updated even when the
            // status activity is not started again.
            GlobalBookerModel.Instance.FinishedBooking = booking;
            // Both branches open the status activity. The branch for a hidden home screen first
            // clears the visible activity.
            if (FragmentsManager.Instance.IsHomeFragmentVisible((AppCompatActivity)Activity))
			{
				// _canLoadDetails works as a one-shot gate. The first call sets it false and
				// starts the activity, and later calls return here unless it is set back to true.
				lock (_bookingDetailsLock)
				{
					if (!_canLoadDetails)
						return;
				}

				lock (_bookingDetailsLock)
				{
					_canLoadDetails = false;
				}

                // Logs one entry keyed by the status activity's name before it starts.
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add($"{nameof(Activities.BookingStatusActivity)}", "SplitBooking5555555");
                LoggingManager.Log(parameters);



                StartActivity(new Intent(Activity, typeof(Activities.BookingStatusActivity)));
			}
			else
			{
				// This runs before the gate, so the visible activity is cleared even when the call
				// returns early.
				FragmentsManager.Instance.ClearVisibleActivity();

				lock (_bookingDetailsLock)
				{
					if (!_canLoadDetails)
						return;
				}

				lock (_bookingDetailsLock)
				{
					_canLoadDetails = false;
				}

                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add($"{nameof(Activities.BookingStatusActivity)}", "SplitBooking666666");
                LoggingManager.Log(parameters);

                StartActivity(new Intent(Activity, typeof(Activities.BookingStatusActivity)));
			}
		}

		/// <summary>
		/// bookLaterPressed true, the default, routes to CreateFutureBooking at each payment step;
		/// false routes to CreateCurrentBooking.
		/// </summary>
		private void CreateBooking(bool bookLaterPressed = true)
		{
            GlobalBookerModel model = GlobalBookerModel.Instance;
			// Home bookings take the preferred driver from home defaults when the host enables
			// preferred drivers. Otherwise the booking's existing values are left as they are.
			if (IsHomeBooking() && model.HomeBookingDefaults?.PreferredDriverNumber != null && model.HostConfigurationHome?.HostSettings?.PreferredDriverEnabled == true)
			{
				CurBooking.IsPreferredDriver = true;
				CurBooking.PreferredDriverNumber = model.HomeBookingDefaults?.PreferredDriverNumber?.ToString();
			}

			if (CurBooking?.Pickup?.Address?.GEOLocation?.IsValidLocation() == true && CurBooking?.Destination?.Address?.GEOLocation?.IsValidLocation() == true)
			{
                // ComputeDistanceBetween returns metres, so dividing by 1000 gives kilometres. For
                // example, 12,500 m becomes 12.5 km. If MaxJourneyKms is null the comparison is
                // false and no limit applies.
                double distance = Com.Google.Maps.Android.SphericalUtil.ComputeDistanceBetween(new LatLng((double)CurBooking?.Pickup?.Address?.GEOLocation?.Latitude, (double)CurBooking?.Pickup?.Address?.GEOLocation?.Longitude), new LatLng((double)CurBooking?.Destination?.Address?.GEOLocation?.Latitude, (double)CurBooking?.Destination?.Address?.GEOLocation?.Longitude)) / 1000;
                if (distance > model.RemoteSettings?.MaxJourneyKms)
				{
					// The trip is refused with the configured message and nothing is submitted.
					new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.invalid_trip), model.RemoteSettings?.MaxJourneyMessage, null).Show(ParentFragmentManager, "Invalid Trip Dialog");
					return;
				}
			}

			// Pickup data fields must be reviewed before the first submission. The place detail
			// screen stores the edited fields and rechecks them, but its callback does not
			// resubmit, so the user books again afterwards.
			if ((CurBooking?.Pickup?.Address?.DataFields?.Count > 0) && !_dataFieldsChecked)
			{
				FragmentsManager.Instance.AddFragment((AppCompatActivity)Activity, Resource.Id.frameContainer, new PlaceDetailFragment(CurBooking?.Pickup?.Address?.GEOLocation, CurBooking?.Pickup?.Address?.DataFields, (placeDetailFragment, resultDataFields) =>
				{
					FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, placeDetailFragment);
					if (resultDataFields != null)
						CurBooking.Pickup.Address.DataFields = resultDataFields;
					CheckDataFields();
				}), false);

				// Nothing is submitted on this path, so the submitting flag is cleared to let a
				// later attempt go ahead.
				lock (_bookingLock)
				{
					_submittingBooking = false;
				}
			}
			else
			{
				// Submission only continues when the booking reports it can be booked.
				if (CurBooking?.CanBook == true)
				{
					switch (CurBooking.PaymentMethod)
					{
						case BookingPaymentMethod.None:
							break;

						case BookingPaymentMethod.Cash:
							if (bookLaterPressed)
								CreateFutureBooking();
							else CreateCurrentBooking();

							break;

						case BookingPaymentMethod.Account:
                                // When the account needs revalidation, a dialog is shown and the
                                // booking does not continue. The OK handler does nothing.
                                if (model.AccountReValidationRequired)
                                {
                                    LORRIRIAAlertDialogWithTwoButtons lorriRiaAlertDialog = new LORRIRIAAlertDialogWithTwoButtons(Resources.GetString(Resource.String.account), Resources.GetString(Resource.String.revalidate_account), Resources.GetString(Resource.String.cancel), Resources.GetString(Resource.String.ok), null, () => { 
                                    });
                                    lorriRiaAlertDialog.Show(ParentFragmentManager, "Revalidate Account Dialog");
                                }
                                else
                                {
                                    if (model.AccountDetails != null)
                                    {
                                        // A booking without an account takes the logged-in account
                                        // details.
                                        if (CurBooking?.Account == null)
                                            CurBooking.Account = new BookingAccount(model.AccountDetails);

                                        // An account that requires an order number blocks
                                        // submission until a valid one is entered in the dialog.
                                        if ((model.AccountDetails?.OrderNumberRequired ?? false) && string.IsNullOrWhiteSpace(CurBooking.Account?.OrderNumber))
                                        {
                                            new AccountInfoDialogFragment(Resources.GetString(Resource.String.order_number), CurBooking.Account?.OrderNumber, false, false, (orderNumber) =>
                                            {
                                                string trimmedOrderNr = orderNumber?.Trim();
                                                if (!string.IsNullOrWhiteSpace(trimmedOrderNr))
                                                {
                                                    // A length of 0 or null accepts any non-blank
                                                    // number. Otherwise the trimmed text must match
                                                    // exactly: with length 6, " 123456 " passes and
                                                    // "12345" does nothing, leaving the booking unsent.
                                                    if ((model.AccountDetails?.OrderNumberLength ?? 0) == 0 || trimmedOrderNr.Length == model.AccountDetails?.OrderNumberLength)
                                                    {
                                                        // The account is recreated if it was cleared while
                                                        // the dialog was open.
                                                        if (CurBooking.Account == null)
                                                            CurBooking.Account = new BookingAccount();

                                                        CurBooking.Account.OrderNumber = trimmedOrderNr;

                                                        if (bookLaterPressed)
                                                            CreateFutureBooking();
                                                        else CreateCurrentBooking();
                                                    }
                                                }
                                            }, false).Show(ParentFragmentManager, "Order Number Dialog");
                                        }
                                        else if (model.AccountDetails?.ExternallyVerified == true && model.AccountDetails?.RequiresCoPayment == true && (CurBooking.CoPaymentMethod ?? BookingPaymentMethod.None) == BookingPaymentMethod.None)
                                        {
                                            // Externally verified accounts that require
                                            // co-payment, with none chosen yet, go through the
                                            // co-payment screen before submitting.
                                            FragmentsManager.Instance.AddFragment((AppCompatActivity)Activity, Resource.Id.frameContainer, new CoPaymentFragment(model.AccountDetails, bookLaterPressed, false, false, (accountDetails, coPaymentFragment) =>
                                            {
                                                // The co-payment chosen on that screen goes with the
                                                // booking, which then continues as for any account.
                                                FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, coPaymentFragment);
                                                CurBooking.CoPaymentMethod = coPaymentFragment.CoPaymentMethod;
                                                if (bookLaterPressed)
                                                    CreateFutureBooking();
                                                else CreateCurrentBooking();
                                            }));
                                        }
                                        else
                                        {
                                            if (bookLaterPressed)
                                                CreateFutureBooking();
                                            else CreateCurrentBooking();
                                        }
                                    }
                                    else
                                    {
                                        // With no account details loaded, the account screen runs
                                        // first. Its result is attached, and the booking proceeds
                                        // only if it can now be booked.
                                        FragmentsManager.Instance.AddFragment((AppCompatActivity)Activity, Resource.Id.frameContainer, new AccountFragment((accountDetails, accountFragment) =>
                                        {
                                            FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, accountFragment);
                                            if (CurBooking != null && accountDetails != null)
                                                CurBooking.Account = new BookingAccount(accountDetails);

                                            if (CurBooking?.CanBook == true)
                                            {
                                                if (bookLaterPressed)
                                                    CreateFutureBooking();
                                                else CreateCurrentBooking();
                                            }
                                        }), false);
                                    }
                                }

							break;

						case BookingPaymentMethod.Card:
							// A stored card from the service's default payment gateway books
							// directly. A card from another provider, or no card, goes through
							// ValidateCard instead.
							if (CurBooking?.Card != null)
							{
								if (string.CompareOrdinal(CurBooking?.Card?.ProviderIdentifier, _serviceDetails?.DefaultPaymentGateway?.Identifier) == 0)
								{
									if (bookLaterPressed)
										CreateFutureBooking();
									else CreateCurrentBooking();
								}
								else
									ValidateCard(bookLaterPressed);
							}
							else
								ValidateCard(bookLaterPressed);

							break;

						// Other payment methods book directly, as cash does.
						case BookingPaymentMethod.Other:
							if (bookLaterPressed)
								CreateFutureBooking();
							else CreateCurrentBooking();

							break;
					}
				}
			}
		}

		/// <summary>
		/// The pickup's data fields count as checked once every mandatory field has content.
		/// </summary>
		private void CheckDataFields()
		{
			// A null field list, an empty list or null entries all count as checked. A mandatory
			// field holding only whitespace fails the check.
			_dataFieldsChecked = CurBooking?.Pickup?.Address?.DataFields?.All(df => df?.IsMandatory != true || !string.IsNullOrWhiteSpace(df.FieldContent)) ?? true;
		}

		/// <summary>
		/// Polls the nearby cars at once, which redraws their markers around the booking's pickup.
		/// </summary>
		private void UpdateMarkers()
		{
			// Posting the runnable queues it on the handler instead of waiting for its next
			// scheduled run. A null handler does nothing.
			_nearbyCarHandler?.Post(_nearbyCarRunnable);
		}

		/// <summary>
		/// Applies the home defaults' preferred driver to the booking, as CreateBooking does.
		/// </summary>
		private void UpdatePreferredDriver()
		{
			GlobalBookerModel model = GlobalBookerModel.Instance;
			// Unlike CreateBooking, this also resets the flag to false and the number to null when
			// the conditions fail.
			CurBooking.IsPreferredDriver = IsHomeBooking() && model.HomeBookingDefaults?.PreferredDriverNumber != null && model.HostConfigurationHome?.HostSettings?.PreferredDriverEnabled == true;
			CurBooking.PreferredDriverNumber = CurBooking.IsPreferredDriver ? model.HomeBookingDefaults?.PreferredDriverNumber?.ToString() : null;
		}
	}
}
