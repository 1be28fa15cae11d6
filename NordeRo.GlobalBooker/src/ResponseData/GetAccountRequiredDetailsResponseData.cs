namespace NordeRo.GlobalBooker.ResponseData
{
    /// <summary>
    /// Which business-account fields a booking on the account must carry.
    /// </summary>
    public class GetAccountRequiredDetailsResponseData
    {
        public bool? AccountPinRequired { get; set; }
        public bool? UserNumberRequired { get; set; }
        public bool? UserPinRequired { get; set; }
        public bool? CostCentreRequired { get; set; }
        public bool? OrderNumberRequired { get; set; }
        public bool? ExternallyVerified { get; set; }
        public bool? RequiresCoPayment { get; set; }
    }
}
