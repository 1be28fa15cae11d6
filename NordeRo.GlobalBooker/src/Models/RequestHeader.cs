/*
 * Captures the device ID, session token and location availability from GlobalBookerModel.Instance,
 * plus the current time and a new GEOStatus, when it is constructed. The properties are get-only,
 * so later changes to the model do not appear in an existing header.
 */
using NordeRo.GlobalBooker.ResponseData;
using System;

namespace NordeRo.GlobalBooker.Models
{
    public class RequestHeader
    {
        public string DeviceID { get; }
        public DateTime DeviceTimeUTC { get; }
        public string LoginSessionToken { get; }
        public bool IsGPSValid { get; }
        public GEOStatus GEOStatus { get; }

        public RequestHeader()
        {
            var globalBookerModel = GlobalBookerModel.Instance;

            DeviceID = globalBookerModel.DeviceID;
            LoginSessionToken = globalBookerModel.LoginSessionToken;
            DeviceTimeUTC = DateTime.Now;
            IsGPSValid = globalBookerModel.IsLocationAvailable;
            GEOStatus = new GEOStatus();
        }
    }
}
