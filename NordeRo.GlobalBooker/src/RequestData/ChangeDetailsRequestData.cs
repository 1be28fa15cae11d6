/*
 * Holds the customer's main details and settings, sent together in one change.
 */
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.RequestData
{
    /// <summary>
    /// Data of ChangeDetailsRequest.
    /// </summary>
    public class ChangeDetailsRequestData
    {
        public CustomerDetailsMain Customer { get; set; }
        public CustomerSettings Settings { get; set; }
    }
}
