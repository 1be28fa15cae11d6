using System;
using System.Collections.Generic;

namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// The operating and non-operating windows of one day type (a weekday name or a schedule key).
    /// </summary>
    public class OperatingHours
    {
        public string DayType { get; set; }
        public IList<OperatingNonOperatingHours> OperatingNonOperatingHours { get; set; } = new List<OperatingNonOperatingHours>();
    }

    /// <summary>A window starting at Time (local time of day) and lasting Period minutes.</summary>
    public class OperatingNonOperatingHours
    {
        public OperatingNonOperatingCategory Type { get; set; }
        public TimeSpan Time { get; set; }
        public int Period { get; set; }
    }

    public enum OperatingNonOperatingCategory
    {
        Operating,
        NonOperating
    }
}
