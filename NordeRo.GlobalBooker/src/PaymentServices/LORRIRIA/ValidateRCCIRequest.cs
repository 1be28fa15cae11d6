/*
 * Defines the ValidateRCCI request and the response class that SubmitRequest finds for it by name.
 */
using System.Xml.Serialization;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.PaymentServices.LORRIRIA
{
    public class ValidateRCCIRequest : LORRIRIAPaymentServiceRequest {
        public ValidateRCCIRequest (GPSLocation location)
            : base (location)
        {
            ReqType = RequestType.ValidateRCCI;
        }

        public CustomerId CustomerId { get; set; }
        public RCCI RCCI { get; set; }
    }

    public class ValidateRCCIResponse : LORRIRIAPaymentServiceResponse {
        public ValidateRCCIResponse (string responseXML) : base (responseXML)
        {
            // Takes the first element named ValidateRCCIResult anywhere in the reply, or null when
            // there is none.
            ResponseResult = this.ResponseDoc.GetElementsByTagName ("ValidateRCCIResult").Item (0);
        }
    }
}
