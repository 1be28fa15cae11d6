/*
 * Names a booking and the list of mobile numbers its payment is to be split with.
 */
using System.Collections.Generic;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.RequestData
{
    public class SplitPaymentRequestData
    {
        public BookingIdentifier Identifier { get; set; }
        public List<string> MobileNumbers { get; set; }
    }
}
