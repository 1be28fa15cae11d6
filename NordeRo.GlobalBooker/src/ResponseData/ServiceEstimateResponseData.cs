using System;

namespace NordeRo.GlobalBooker.ResponseData
{
    /// <summary>
    /// A fare estimate with and without tolls.
    /// </summary>
    public class ServiceEstimateResponseData
    {
        public string CurrencySymbol { get; set; }
        public string CurrencyCode { get; set; }
        public double? IncTolls { get; set; }
        public double? ExcTolls { get; set; }

        /// <summary>
        /// The larger total, rounded half to even, after the currency symbol (e.g. "$14"); empty
        /// when neither total is above zero.
        /// </summary>
        public override string ToString()
        {
            var amount = Math.Max(Math.Round(IncTolls ?? 0, MidpointRounding.ToEven), Math.Round(ExcTolls ?? 0, MidpointRounding.ToEven));
            return amount > 0 ? $"{CurrencySymbol}{(long)amount}" : string.Empty;
        }
    }
}
