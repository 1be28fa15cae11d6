/*
 * Holds the app-wide default settings as a Realm-persisted object: distance thresholds in metres,
 * update and toast intervals, booking time windows, lookup keys and a journey limit. Clone copies
 * every stored value into a new instance that no Realm manages. Update copies every value from
 * another instance into this one inside a single Realm write transaction. Both methods list the
 * same twenty properties, so a property added to the class must be added to each, or Clone will
 * drop it and Update will leave it stale.
 */
using System;
using Realms;
using Newtonsoft.Json;

namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// Default App settings.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class DefaultAppSettings : RealmObject, ICloneable
    {
		#region default

		[Preserve]
		public int MetresMovedFromPickupBeforePromptCancel { get; set; }


		[Preserve]
		public int MetresMovedFromPickupBeforeAutoCancel { get; set; }


		[Preserve]
		public int MetresToShowOnApproach { get; set; }


		[Preserve]
		public int MeterMovedFromLastNearestVehiclesSearchBeforeUpdate { get; set; }


		[Preserve]
		public int NearestVehiclesUpdateIntervalSeconds { get; set; }


		[Preserve]
		public int ForegroundStatusUpdateIntervalSeconds { get; set; }


		[Preserve]
		public bool ShowCreditCardCondition { get; set; }


		[Preserve]
		public int StatusToastShowTimeSeconds { get; set; }


		[Preserve]
		public int DefaultNearestCarEstimatedArrivalTime { get; set; }


		[Preserve]
		public int ConsiderAsFutureBookingSeconds { get; set; }


		[Preserve]
		public int ConsiderAsPastBookingSeconds { get; set; }


		[Preserve]
		public string MappingKey { get; set; }


		[Preserve]
		public string PlacesLookupKey { get; set; }


		[Preserve]
		public int PlacesLookupDistanceMetres { get; set; }


		/// <summary>
		/// Serialization reads and writes this value under the JSON name GNAFLookupKey, so renaming
		/// the C# property does not change the JSON name.
		/// </summary>
		[JsonProperty(PropertyName = "GNAFLookupKey")]
		[Preserve]
		public string GnafLookupKey { get; set; }


		[Preserve]
		public int MaxJourneyKms { get; set; }


		[Preserve]
		public string MaxJourneyMessage { get; set; }


		[Preserve]
		public bool PushNotificationEnabled { get; set; }


		[Preserve]
		public bool FilterNearestCarsByCarType { get; set; }

		[Preserve]
		public int StatusToastShowInterval { get; set; }

		/// <summary>
		/// Builds the copy with the plain constructor and never adds it to a Realm, so the copy can
		/// be read or changed without a write transaction and without affecting the stored
		/// settings.
		/// </summary>
		public object Clone()
		{
			var item = new DefaultAppSettings();
			item.MetresMovedFromPickupBeforePromptCancel = MetresMovedFromPickupBeforePromptCancel;
			item.MetresMovedFromPickupBeforeAutoCancel = MetresMovedFromPickupBeforeAutoCancel;
			item.MetresToShowOnApproach = MetresToShowOnApproach;
			item.MeterMovedFromLastNearestVehiclesSearchBeforeUpdate = MeterMovedFromLastNearestVehiclesSearchBeforeUpdate;
			item.NearestVehiclesUpdateIntervalSeconds = NearestVehiclesUpdateIntervalSeconds;
			item.ForegroundStatusUpdateIntervalSeconds = ForegroundStatusUpdateIntervalSeconds;
			item.ShowCreditCardCondition = ShowCreditCardCondition;
			item.StatusToastShowTimeSeconds = StatusToastShowTimeSeconds;
			item.DefaultNearestCarEstimatedArrivalTime = DefaultNearestCarEstimatedArrivalTime;
			item.ConsiderAsFutureBookingSeconds = ConsiderAsFutureBookingSeconds;
			item.ConsiderAsPastBookingSeconds = ConsiderAsPastBookingSeconds;
			// The null-conditional call keeps a null key null instead of throwing; a non-null
			// string comes back with the same text.
			item.MappingKey = MappingKey?.Clone() as string;
			item.PlacesLookupKey = PlacesLookupKey?.Clone() as string;
			item.PlacesLookupDistanceMetres = PlacesLookupDistanceMetres;
			item.GnafLookupKey = GnafLookupKey?.Clone() as string;
			item.MaxJourneyKms = MaxJourneyKms;
			item.MaxJourneyMessage = MaxJourneyMessage?.Clone() as string;
			item.PushNotificationEnabled = PushNotificationEnabled;
			item.FilterNearestCarsByCarType = FilterNearestCarsByCarType;
			item.StatusToastShowInterval = StatusToastShowInterval;

			return item;
		}

		/// <summary>
		/// Overwrites every property of this object with the values from appSettings, using the
		/// given realm for the write; realm must be the one managing this object for the changes to
		/// persist.
		/// </summary>
		public void Update(DefaultAppSettings appSettings, Realms.Realm realm)
		{
			// Changes to a Realm-managed object must happen inside a write transaction. If any
			// assignment throws, for example because appSettings is null, the using block disposes
			// the transaction without committing it and Realm rolls it back, so no property
			// changes.
			using (var transaction = realm.BeginWrite())
			{
				MetresMovedFromPickupBeforePromptCancel = appSettings.MetresMovedFromPickupBeforePromptCancel;
				MetresMovedFromPickupBeforeAutoCancel = appSettings.MetresMovedFromPickupBeforeAutoCancel;
				MetresToShowOnApproach = appSettings.MetresToShowOnApproach;
				MeterMovedFromLastNearestVehiclesSearchBeforeUpdate = appSettings.MeterMovedFromLastNearestVehiclesSearchBeforeUpdate;
				NearestVehiclesUpdateIntervalSeconds = appSettings.NearestVehiclesUpdateIntervalSeconds;
				ForegroundStatusUpdateIntervalSeconds = appSettings.ForegroundStatusUpdateIntervalSeconds;
				ShowCreditCardCondition = appSettings.ShowCreditCardCondition;
				StatusToastShowTimeSeconds = appSettings.StatusToastShowTimeSeconds;
				DefaultNearestCarEstimatedArrivalTime = appSettings.DefaultNearestCarEstimatedArrivalTime;
				ConsiderAsFutureBookingSeconds = appSettings.ConsiderAsFutureBookingSeconds;
				ConsiderAsPastBookingSeconds = appSettings.ConsiderAsPastBookingSeconds;
				MappingKey = appSettings.MappingKey?.Clone() as string;
				PlacesLookupKey = appSettings.PlacesLookupKey?.Clone() as string;
				PlacesLookupDistanceMetres = appSettings.PlacesLookupDistanceMetres;
				GnafLookupKey = appSettings.GnafLookupKey?.Clone() as string;
				MaxJourneyKms = appSettings.MaxJourneyKms;
				MaxJourneyMessage = appSettings.MaxJourneyMessage?.Clone() as string;
				PushNotificationEnabled = appSettings.PushNotificationEnabled;
				FilterNearestCarsByCarType = appSettings.FilterNearestCarsByCarType;
				StatusToastShowInterval = appSettings.StatusToastShowInterval;

				// Committing only after all twenty assignments makes the update all-or-nothing for
				// observers of the Realm.
				transaction.Commit();
			}

		}

		#endregion


		/// <summary>
		/// Initializes a new instance of the <see cref="DefaultAppSettings"/> class.
		/// </summary>
		[Preserve]
		public DefaultAppSettings() { }
    }
}
