/*
 * Bundles the customer details, taxi company details, remote default settings and a message into
 * one container.
 */
using Api = NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Models
{
    public class CustomerConfiguration
    {
        public Api.CustomerDetails Customer { get; set; }
        public Api.TaxiCompanyDetails TaxiCompany { get; set; }
        public Api.DefaultAppSettings RemoteSettings { get; set; }
		public string Message { get; set; }
	}
}
