/*
 * Stores a home or roaming remark set in an object Realm persists: pickup, destination and payment
 * lists, each kept as a JSON string. Ignored properties parse that JSON on every read and give an
 * empty list when it is blank. The constructor copies the response unconditionally, while Update
 * copies only when InSync is No. RemarksData is the plain form that gets serialized.
 */
using NordeRo.GlobalBooker.Extensions;
using NordeRo.GlobalBooker.ResponseData;
using Newtonsoft.Json;
using Realms;
using System.Collections.Generic;

namespace NordeRo.GlobalBooker.Models
{
    [PreserveAttribute(AllMembers = true)]
    public class Remarks : RealmObject
    {
        /// <summary>
        /// Set by neither the constructor nor Update, so callers assign it.
        /// </summary>
        [PreserveAttribute]
        public bool IsHome { get; set; }
        [PreserveAttribute]
        public string RemarksDataStamp { get; set; }

        /// <summary>
        /// Parsed JSON becomes a fixed-size array, so Add on it throws NotSupportedException. The
        /// blank case returns a growable List.
        /// </summary>
        [Ignored]
        public IList<NameIdentifierPair> Pickup => string.IsNullOrWhiteSpace(PickupJson) ? new List<NameIdentifierPair>() : JsonConvert.DeserializeObject<NameIdentifierPair[]>(PickupJson);
        [PreserveAttribute]
        public string PickupJson { get; set; }

        [Ignored]
        public IList<NameIdentifierPair> Destination => string.IsNullOrWhiteSpace(DestinationJson) ? new List<NameIdentifierPair>() : JsonConvert.DeserializeObject<NameIdentifierPair[]>(DestinationJson);
        [PreserveAttribute]
        public string DestinationJson { get; set; }

        [Ignored]
        public IList<NameIdentifierPair> Payment => string.IsNullOrWhiteSpace(PaymentJson) ? new List<NameIdentifierPair>() : JsonConvert.DeserializeObject<NameIdentifierPair[]>(PaymentJson);
        [PreserveAttribute]
        public string PaymentJson { get; set; }
        [PreserveAttribute]
        public Remarks() { }
        /// <summary>
        /// A null list serializes to the text null, which is not blank, so the matching property
        /// later returns null rather than an empty list.
        /// </summary>
        public Remarks(RemarksResponseData remarksResponse)
        {
            RemarksDataStamp = remarksResponse.Remarks?.DataStamp?.Clone() as string;
            PickupJson = JsonConvert.SerializeObject(remarksResponse.Remarks?.Data?.Pickup);
            DestinationJson = JsonConvert.SerializeObject(remarksResponse.Remarks?.Data?.Destination);
            PaymentJson = JsonConvert.SerializeObject(remarksResponse.Remarks?.Data?.Payment);
        }

        /// <summary>
        /// Remarks must be non-null, because InSync is read without a null check. The stamp and all
        /// three lists change together, or none of them do.
        /// </summary>
        public void Update(RemarksResponseData remarksResponse, Realm realm)
        {
            if (remarksResponse.Remarks.InSync == DataStampedResponse<RemarksData>.InSyncCode.No)
            {
                RemarksDataStamp = remarksResponse.Remarks?.DataStamp?.Clone() as string;
                PickupJson = JsonConvert.SerializeObject(remarksResponse.Remarks?.Data?.Pickup);
                DestinationJson = JsonConvert.SerializeObject(remarksResponse.Remarks?.Data?.Destination);
                PaymentJson = JsonConvert.SerializeObject(remarksResponse.Remarks?.Data?.Payment);
            }
        }
    }

    public class RemarksData : System.ICloneable
    {
        public List<NameIdentifierPair> Pickup { get; set; }
        public List<NameIdentifierPair> Destination { get; set; }
        public List<NameIdentifierPair> Payment { get; set; }

        /// <summary>
        /// Builds a new RemarksData, calling Clone on each non-null list and leaving null lists
        /// null.
        /// </summary>
        public object Clone()
        {
            return new RemarksData
            {
                Pickup = Pickup?.Clone(),
                Destination = Destination?.Clone(),
                Payment = Payment?.Clone()
            };
        }
    }
}
