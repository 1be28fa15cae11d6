using System.Collections.Generic;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.ResponseData
{
    /// <summary>
    /// The vehicles near a pickup and how a booking there would be fulfilled.
    /// </summary>
    public class GetNearbyVehiclesResponseData
    {
        public bool IsServiced { get; set; }
        public double NearestVehicleInMinutes { get; set; }
        public List<VehicleDetails> Vehicles { get; set; }
        public FulfillmentOptions? FulfillmentOption { get; set; }
        public string HoldingETADetails { get; set; }
        public HoldingLocation HoldingLocation { get; set; }
        public bool IsWithinPreBookingRadius { get; set; }
    }

    public enum FulfillmentOptions
    {
        IdleVehicle,
        AllocatedByHolding,
        HoldingLocation
    }

    /// <summary>
    /// A place where vehicles wait for work; Hash changes whenever its contents change.
    /// </summary>
    public class HoldingLocation
    {
        public string Hash { get; set; }
        public string Type { get; set; }
        public string Message { get; set; }
        public string ImagePath { get; set; }
        public IEnumerable<HoldingOffer> OffersList { get; set; }
    }

    public class HoldingOffer
    {
        public NameIdentifierPair Area { get; set; }
        public int ETA { get; set; }
    }
}
