/*
 * Has the same three members as LoginResponseData but is declared as its own type, not as a
 * subclass.
 */
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.ResponseData
{
    public class OpenAuthLoginResponseData
    {
        public CustomerDetails Customer { get; set; }
        public string SessionToken { get; set; }
        public DefaultAppSettings RemoteSettings { get; set; }
    }
}
