/*
 * Changes an existing booking, named by its identifier: pickup and drop-off remarks as
 * name-identifier pairs, the preferred-service flag, the price and the tip.
 */
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.RequestData
{
    public class UpdateBookingRequestData
    {
        public BookingIdentifier Identifier { get; set; }
        public NameIdentifierPair PickupRemarks { get; set; }
        public NameIdentifierPair DropoffRemarks { get; set; }
        public bool IsPreferredService { get; set; }
        public BookingPrice Price { get; set; }
        public TipInfo Tip { get; set; }
    }
}
