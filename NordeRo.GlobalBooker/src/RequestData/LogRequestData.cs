/*
 * Carries one message of a given LogType, tied to a booking by an identifier held as a string.
 */
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.RequestData
{
    public class LogRequestData
    {
        public string BookingIdentifier { get; set; }
        public LogType LogType { get; set; }
        public string Message { get; set; }
    }
}
