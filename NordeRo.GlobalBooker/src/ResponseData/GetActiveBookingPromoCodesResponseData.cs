using System.Collections.Generic;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.ResponseData
{
    /// <summary>
    /// Promotions usable on the current booking, as a stamped list.
    /// </summary>
    public class GetActiveBookingPromoCodesResponseData : DataStampedResponse<List<CurrentPromoCode>>
    {
    }
}
