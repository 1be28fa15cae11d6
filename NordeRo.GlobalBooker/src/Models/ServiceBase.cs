/*
 * Plain settable holder for service settings: home and roaming URLs with their compression flags,
 * home city name, roaming, serviced and fixed-price flags, and a failure message. There is no
 * logic, and the empty constructor leaves strings null and flags false.
 */
namespace NordeRo.GlobalBooker.Models
{
    public class ServiceBase
    {
        #region Properties
        public string RoamingURL { get; set; }
        public bool RoamingCompressionEnabled { get; set; }
        public string HomeURL { get; set; }
        public bool HomeCompressionEnabled { get; set; }
        public string HomeSystemCityName { get; set; }
        public bool IsRoaming { get; set; }
        public bool IsServiced { get; set; }
        public string ServiceFailureMessage { get; set; }
        public bool FixedPriceEnabled { get; set; }
        #endregion

        #region Constructor
        public ServiceBase()
        {
            
        }

        #endregion
    }
}
