/*
 * Returns all service providers as one stamped list, which is replaced whole when InSync is No.
 */
using System.Collections.Generic;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.ResponseData
{
    public class GetServiceProviderDetailsResponseData
    {
        public DataStampedResponse<List<ServiceProviderDetails>> ServiceProviders { get; set; }
    }
}
