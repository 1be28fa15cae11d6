/*
 * Keeps a Realm record of service details built from a ServiceResponseData and refreshed from
 * later responses. Plain values are copied straight across, while each list-valued block is stored
 * as a JSON string beside its data stamp and read back through an unpersisted getter that parses
 * that string on every access. The response constructor fills every field without looking at sync
 * flags. Update must be given the realm that manages this object and, inside one write
 * transaction, replaces each stamped block only when the response marks it out of sync.
 * GetActiveFleetsForArea joins caller-supplied fleets to the stored fleet settings.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Gms.Maps.Model;
using NordeRo.GlobalBooker.ResponseData;
using Newtonsoft.Json;
using Realms;

namespace NordeRo.GlobalBooker.Models
{
    public sealed class ServiceDetails : RealmObject
    {
        /// <summary>
        /// Set once by the response constructor to this instance's GetHashCode() at that moment;
        /// Update never changes it.
        /// </summary>
        public int HashCode { get; set; }

        public bool IsHome { get; set; }

        public string? RoamingURL { get; set; }

        public bool RoamingCompressionEnabled { get; set; }

        public string? HomeURL { get; set; }

        public bool HomeCompressionEnabled { get; set; }

        public string? HomeSystemCityName { get; set; }

        public bool IsRoaming { get; set; }

        public bool IsServiced { get; set; }

        public string? ServiceFailureMessage { get; set; }

        public bool FixedPriceEnabled { get; set; }

        /// <summary>
        /// Stamp that arrived with ServiceSettings; Update rewrites the stamp and the settings
        /// together, and only when the response's InSync is No.
        /// </summary>
        public string? ServiceSettingsDataStamp { get; set; }

        /// <summary>
        /// Held as a linked Realm object rather than as JSON, so Update can create it, edit it in
        /// place or remove it from the realm.
        /// </summary>
        public AppServiceSettings? ServiceSettings { get; set; }

        public string? PaymentGatewaysDataStamp { get; set; }

        /// <summary>Landmark and zone of the service area; no reply of this app fills them.</summary>
        [Ignored]
        public string? Landmark { get; set; }
        [Ignored]
        public Zone? Zone { get; set; }

        /// <summary>
        /// Parses PaymentGatewaysJson on every read, so each call returns a fresh list and edits to
        /// it are not saved. Null or whitespace text gives an empty list, but the text "null"
        /// passes that check and deserializes to null, hence the nullable type.
        /// </summary>
        [Ignored]
        public IList<PaymentGatewaySettings>? PaymentGateways
        {
            get
            {
                if (string.IsNullOrWhiteSpace(this.PaymentGatewaysJson))
                    return new List<PaymentGatewaySettings>();

                return JsonConvert.DeserializeObject<PaymentGatewaySettings[]>(this.PaymentGatewaysJson);
            }
        }

        /// <summary>
        /// Persisted form behind PaymentGateways; written by the constructor and by Update with
        /// JsonConvert.SerializeObject.
        /// </summary>
        public string? PaymentGatewaysJson { get; set; }

        public string? FleetSettingsDataStamp { get; set; }

        /// <summary>
        /// Same pattern as PaymentGateways, over FleetSettingsJson; GetActiveFleetsForArea reads it
        /// several times, parsing the JSON each time.
        /// </summary>
        [Ignored]
        public IList<FleetServiceSettings>? FleetSettings
        {
            get
            {
                if (string.IsNullOrWhiteSpace(this.FleetSettingsJson))
                    return new List<FleetServiceSettings>();

                return JsonConvert.DeserializeObject<FleetServiceSettings[]>(this.FleetSettingsJson);
            }
        }

        public string? FleetSettingsJson { get; set; }

        public string? CurrencySymbol { get; set; }

        public string? CurrencyCode { get; set; }

        public string? RoamingSystemID { get; set; }

        public string? RoamingSystemBoundariesDataStamp { get; set; }

        /// <summary>
        /// Same pattern, over RoamingSystemBoundariesJson; a missing or blank string yields an
        /// empty list of points.
        /// </summary>
        [Ignored]
        public IList<GEOLocation>? RoamingSystemBoundaries
        {
            get
            {
                if (string.IsNullOrWhiteSpace(this.RoamingSystemBoundariesJson))
                    return new List<GEOLocation>();

                return JsonConvert.DeserializeObject<GEOLocation[]>(this.RoamingSystemBoundariesJson);
            }
        }

        public string? RoamingSystemBoundariesJson { get; set; }

        public string? ServiceAreaBoundariesDataStamp { get; set; }

        /// <summary>
        /// Same pattern, over ServiceAreaBoundariesJson.
        /// </summary>
        [Ignored]
        public IList<GEOLocation>? ServiceAreaBoundaries
        {
            get
            {
                if (string.IsNullOrWhiteSpace(this.ServiceAreaBoundariesJson))
                    return new List<GEOLocation>();

                return JsonConvert.DeserializeObject<GEOLocation[]>(this.ServiceAreaBoundariesJson);
            }
        }

        public string? ServiceAreaBoundariesJson { get; set; }

        public string? TipsDataStamp { get; set; }

        /// <summary>
        /// Same pattern, over TipsJson.
        /// </summary>
        public IList<TipInfo>? Tips
        {
            get
            {
                if (string.IsNullOrWhiteSpace(this.TipsJson))
                    return new List<TipInfo>();

                return JsonConvert.DeserializeObject<TipInfo[]>(this.TipsJson);
            }
        }

        public string? TipsJson { get; set; }

        public string? TimeZoneID { get; set; }

        public bool BookingFeeRequiredForCashBooking { get; set; }

        public string? ServiceFeeLink { get; set; }

        public string? FareEstimateMeteredDisclaimerDataStamp { get; set; }

        public string? FareEstimateMeteredDisclaimer { get; set; }

        public string? FareEstimateFixedPriceDisclaimerDataStamp { get; set; }

        public string? FareEstimateFixedPriceDisclaimer { get; set; }

        public bool FlightOptionEnabled { get; set; }

        /// <summary>
        /// First gateway whose IsDefault is true, or null when none is, or when PaymentGateways is
        /// null. Each read parses the JSON again. JsonIgnore keeps it out of any JSON made from
        /// this object.
        /// </summary>
        [Ignored]
        [JsonIgnore]
        public PaymentGatewaySettings? DefaultPaymentGateway => this.PaymentGateways?.FirstOrDefault(pg => pg.IsDefault);

        /// <summary>
        /// Parameterless constructor that Realm needs to build objects it reads back from the
        /// database.
        /// </summary>
        public ServiceDetails()
        {
        }

        /// <summary>
        /// Copies every field from the response, taking each data-stamped block whatever its InSync
        /// value, so a new record starts complete. The "as" casts turn a Clone result of another
        /// type into null rather than throwing.
        /// </summary>
        public ServiceDetails(ServiceResponseData serviceResponse)
        {
            this.HashCode = this.GetHashCode();

            this.RoamingURL = serviceResponse.RoamingURL?.Clone() as string;
            this.RoamingCompressionEnabled = serviceResponse.RoamingCompressionEnabled;
            this.HomeURL = serviceResponse.HomeURL?.Clone() as string;
            this.HomeCompressionEnabled = serviceResponse.HomeCompressionEnabled;
            this.HomeSystemCityName = serviceResponse.HomeSystemCityName?.Clone() as string;
            this.IsRoaming = serviceResponse.IsRoaming;
            this.IsServiced = serviceResponse.IsServiced;
            this.ServiceFailureMessage = serviceResponse.ServiceFailureMessage?.Clone() as string;
            this.FixedPriceEnabled = serviceResponse.FixedPriceEnabled;
            this.ServiceSettingsDataStamp = serviceResponse.ServiceSettings?.DataStamp;
            this.ServiceSettings = serviceResponse.ServiceSettings?.Data?.Clone() as AppServiceSettings;
            this.PaymentGatewaysDataStamp = serviceResponse.PaymentGateways?.DataStamp?.Clone() as string;
            // SerializeObject on null Data writes the text "null", not an empty string, so
            // PaymentGateways on such a record returns null rather than an empty list.
            this.PaymentGatewaysJson = JsonConvert.SerializeObject(serviceResponse.PaymentGateways?.Data);
            this.FleetSettingsDataStamp = serviceResponse.FleetSettings?.DataStamp?.Clone() as string;
            this.FleetSettingsJson = JsonConvert.SerializeObject(serviceResponse.FleetSettings?.Data);

            this.CurrencySymbol = serviceResponse?.CurrencySymbol?.Clone() as string;
            this.CurrencyCode = serviceResponse?.CurrencyCode?.Clone() as string;

            this.RoamingSystemID = serviceResponse?.RoamingSystemID;
            this.RoamingSystemBoundariesDataStamp = serviceResponse.RoamingSystemBoundaries?.DataStamp?.Clone() as string;
            this.RoamingSystemBoundariesJson = JsonConvert.SerializeObject(serviceResponse.RoamingSystemBoundaries?.Data);
            this.ServiceAreaBoundariesDataStamp = serviceResponse.ServiceAreaBoundaries?.DataStamp?.Clone() as string;
            this.ServiceAreaBoundariesJson = JsonConvert.SerializeObject(serviceResponse.ServiceAreaBoundaries?.Data);
            this.TipsDataStamp = serviceResponse.Tips?.DataStamp?.Clone() as string;
            this.TipsJson = JsonConvert.SerializeObject(serviceResponse.Tips?.Data);
            this.TimeZoneID = serviceResponse.TimeZoneID?.Clone() as string;
            this.BookingFeeRequiredForCashBooking = serviceResponse.BookingFeeRequiredForCashBooking;
            this.ServiceFeeLink = serviceResponse?.ServiceFeeLink?.Clone() as string;
            this.FareEstimateMeteredDisclaimerDataStamp = serviceResponse.FareEstimateMeteredDisclaimer?.DataStamp?.Clone() as string;
            this.FareEstimateMeteredDisclaimer = serviceResponse.FareEstimateMeteredDisclaimer?.Data?.Clone() as string;
            this.FareEstimateFixedPriceDisclaimerDataStamp = serviceResponse.FareEstimateFixedPriceDisclaimer?.DataStamp?.Clone() as string;
            this.FareEstimateFixedPriceDisclaimer = serviceResponse.FareEstimateFixedPriceDisclaimer?.Data?.Clone() as string;
            this.FlightOptionEnabled = serviceResponse.FlightOptionEnabled;
        }

        /// <summary>
        /// Must run on the realm that manages this object. Scalar fields are overwritten on every
        /// call, while each stamped block and its stamp are kept unless the response reports InSync
        /// as No. For example, a response whose Tips block is in sync leaves TipsJson and
        /// TipsDataStamp as stored. If anything throws before Commit, disposing the transaction
        /// rolls back every assignment made so far.
        /// </summary>
        public void Update(ServiceResponseData serviceResponse, Realm realm)
        {
            using var tran = realm.BeginWrite();

            this.RoamingURL = serviceResponse.RoamingURL?.Clone() as string;
            this.RoamingCompressionEnabled = serviceResponse.RoamingCompressionEnabled;
            this.HomeURL = serviceResponse.HomeURL?.Clone() as string;
            this.HomeCompressionEnabled = serviceResponse.HomeCompressionEnabled;
            this.HomeSystemCityName = serviceResponse.HomeSystemCityName?.Clone() as string;
            this.IsRoaming = serviceResponse.IsRoaming;
            this.IsServiced = serviceResponse.IsServiced;
            this.ServiceFailureMessage = serviceResponse.ServiceFailureMessage?.Clone() as string;
            this.FixedPriceEnabled = serviceResponse.FixedPriceEnabled;

            // The stamp is stored first, then one of three paths is taken. With no stored
            // settings, the response data is cloned in. With stored settings but no data in the
            // response, the stored object is removed from the realm. Otherwise the stored object
            // is updated in place, so it stays the same managed object.
            if (serviceResponse.ServiceSettings?.InSync == DataStampedResponse<AppServiceSettings>.InSyncCode.No)
            {
                this.ServiceSettingsDataStamp = serviceResponse.ServiceSettings?.DataStamp;
                if (this.ServiceSettings is null)
                    this.ServiceSettings = serviceResponse.ServiceSettings?.Data?.Clone() as AppServiceSettings;
                else if (serviceResponse.ServiceSettings?.Data is null)
                    realm.Remove(this.ServiceSettings);
                else
                    this.ServiceSettings.Update(serviceResponse.ServiceSettings?.Data);
            }

            // When out of sync, both stamp and JSON are replaced; null Data leaves the text
            // "null", so PaymentGateways then returns null.
            if (serviceResponse.PaymentGateways?.InSync == DataStampedResponse<PaymentGatewaySettings[]>.InSyncCode.No)
            {
                this.PaymentGatewaysDataStamp = serviceResponse.PaymentGateways?.DataStamp?.Clone() as string;
                this.PaymentGatewaysJson = JsonConvert.SerializeObject(serviceResponse.PaymentGateways?.Data);
            }

            if (serviceResponse.FleetSettings?.InSync == DataStampedResponse<FleetServiceSettings[]>.InSyncCode.No)
            {
                this.FleetSettingsDataStamp = serviceResponse.FleetSettings?.DataStamp?.Clone() as string;
                this.FleetSettingsJson = JsonConvert.SerializeObject(serviceResponse.FleetSettings?.Data);
            }

            this.CurrencySymbol = serviceResponse?.CurrencySymbol?.Clone() as string;
            this.CurrencyCode = serviceResponse?.CurrencyCode?.Clone() as string;

            this.RoamingSystemID = serviceResponse?.RoamingSystemID;
            
            // A null RoamingSystemBoundaries block, or any InSync value other than No, keeps the
            // stored boundaries and stamp.
            if (serviceResponse.RoamingSystemBoundaries?.InSync == DataStampedResponse<List<GEOLocation>>.InSyncCode.No)
            {
                this.RoamingSystemBoundariesDataStamp = serviceResponse.RoamingSystemBoundaries?.DataStamp?.Clone() as string;
                this.RoamingSystemBoundariesJson = JsonConvert.SerializeObject(serviceResponse.RoamingSystemBoundaries?.Data);
            }

            if (serviceResponse.ServiceAreaBoundaries?.InSync == DataStampedResponse<List<GEOLocation>>.InSyncCode.No)
            {
                this.ServiceAreaBoundariesDataStamp = serviceResponse.ServiceAreaBoundaries?.DataStamp?.Clone() as string;
                this.ServiceAreaBoundariesJson = JsonConvert.SerializeObject(serviceResponse.ServiceAreaBoundaries?.Data);
            }

            if (serviceResponse.Tips?.InSync == DataStampedResponse<List<TipInfo>>.InSyncCode.No)
            {
                this.TipsDataStamp = serviceResponse.Tips?.DataStamp?.Clone() as string;
                this.TipsJson = JsonConvert.SerializeObject(serviceResponse.Tips?.Data);
            }

            this.TimeZoneID = serviceResponse.TimeZoneID?.Clone() as string;
            this.BookingFeeRequiredForCashBooking = serviceResponse.BookingFeeRequiredForCashBooking;
            this.ServiceFeeLink = serviceResponse?.ServiceFeeLink?.Clone() as string;
            
            // The two disclaimers are plain strings, stored directly instead of as JSON, but
            // follow the same stamp-gated rule.
            if (serviceResponse.FareEstimateMeteredDisclaimer?.InSync == DataStampedResponse<string>.InSyncCode.No)
            {
                this.FareEstimateMeteredDisclaimerDataStamp = serviceResponse.FareEstimateMeteredDisclaimer?.DataStamp?.Clone() as string;
                this.FareEstimateMeteredDisclaimer = serviceResponse.FareEstimateMeteredDisclaimer?.Data?.Clone() as string;
            }

            if (serviceResponse.FareEstimateFixedPriceDisclaimer?.InSync == DataStampedResponse<string>.InSyncCode.No)
            {
                this.FareEstimateFixedPriceDisclaimerDataStamp = serviceResponse.FareEstimateFixedPriceDisclaimer?.DataStamp?.Clone() as string;
                this.FareEstimateFixedPriceDisclaimer = serviceResponse.FareEstimateFixedPriceDisclaimer?.Data?.Clone() as string;
            }
            
            this.FlightOptionEnabled = serviceResponse.FlightOptionEnabled;

            // Commit makes every change in this call visible at once; without it, disposing the
            // transaction discards them.
            tran.Commit();
        }

        /// <summary>
        /// Returns a new list, never null, holding one FleetDetails for each input fleet whose
        /// matching fleet setting lists at least one car type identifier, in input order.
        /// </summary>
        public List<FleetDetails> GetActiveFleetsForArea(IList<FleetDetails>? fleets)
        {
            // Null or empty input, or no stored fleet settings, gives an empty list before any
            // matching is done.
            if (fleets == null || fleets.Count == 0 || this.FleetSettings == null || this.FleetSettings?.Count == 0)
                return new List<FleetDetails>();

            // Each fleet is matched to the first setting with exactly the same Identifier under
            // case-sensitive ordinal comparison, and FleetSettings is parsed again for every
            // fleet. For example, fleets A, B and C with settings A [x] and B [] give one result,
            // FleetDetails(A, [x]): B has no car types and C has no setting. The Where step makes
            // the null-forgiving operators in the last Select hold.
            return fleets
                .Select(fleet => new
                {
                    fleet,
                    fleetSetting = this.FleetSettings?
                        .FirstOrDefault(fs => string.CompareOrdinal(fs.Identifier, fleet.Identifier) == 0),
                })
                .Where(a => a.fleetSetting?.CarTypeIdentifiers?.Count > 0)
                .Select(a => new FleetDetails(a.fleet, a.fleetSetting!.CarTypeIdentifiers!))
                .ToList();
        }
    }
}
