using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.ResponseData
{
    /// <summary>
    /// Reply of ChangeDetailsRequest: the customer as stored.
    /// </summary>
    public class ChangeDetailsResponseData
    {
        public CustomerDetails Customer { get; set; }
    }
}
