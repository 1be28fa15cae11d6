using System;

namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// The customer's business account as the server returns it; BookingAccount copies it onto a
    /// booking.
    /// </summary>
    public class AccountDetails : ICloneable
    {
        public string ID { get; set; }
        public string AccountNumber { get; set; }
        public string AccountPIN { get; set; }
        public string UserNumber { get; set; }
        public string UserPIN { get; set; }
        public string CostCentreID { get; set; }
        public string CostCentreName { get; set; }
        public bool? ExternallyVerified { get; set; }
        public bool? RequiresCoPayment { get; set; }
        public bool? OrderNumberRequired { get; set; }
        public int OrderNumberLength { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
