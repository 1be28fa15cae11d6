using System;

namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// The zone of a service area (ServiceDetails.Zone, BookingLocation.Zone).
    /// </summary>
    public class Zone : ICloneable
    {
        public object Clone()
        {
            return new Zone();
        }
    }
}
