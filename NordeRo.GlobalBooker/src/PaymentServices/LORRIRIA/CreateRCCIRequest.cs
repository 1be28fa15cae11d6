/*
 * Builds the XML body of a create-RCCI payment request by serializing each detail model and
 * appending its root element under the request element inherited from
 * LORRIRIAPaymentServiceRequest. It also wraps the matching reply by locating its CreateRCCIResult
 * node. Callers set the model properties before calling ConstructDoc, which reads them once in a
 * fixed order.
 */
using System.Xml.Serialization;
using static NordeRo.GlobalBooker.PaymentServices.LORRIRIA.LORRIRIAPaymentServiceRequest;

namespace NordeRo.GlobalBooker.PaymentServices.LORRIRIA
{
	public class CreateRCCIRequest : LORRIRIAPaymentServiceRequest
	{
		/// <summary>
		/// This request is used to create the RCCI
		/// </summary>

		public CreateRCCIRequest(Models.GPSLocation location) : base(location)
		{
			ReqType = RequestType.CreateRCCI;
		}
		public Models.MGID MGID { get; set; }
		public Models.MTICCCustomerDetails CustomerDetails { get; set; }
		public Models.Encryption Encryption { get; set; }
		public Models.FullCreditCardDetails FullCreditCardDetails { get; set; }
		public Models.AVSDetails AVSDetails { get; set; }

		public override void ConstructDoc()
		{
			// Each model is serialized to a string and parsed into a fragment owned by RequestDoc,
			// so the node belongs to that document and can be appended to it. Only the fragment's
			// first child is kept, and the cast requires it to be an element.
			var mgidDocFrag = RequestDoc.CreateDocumentFragment();
			mgidDocFrag.InnerXml = Serialize(MGID);
			RequestElement.AppendChild((System.Xml.XmlElement)mgidDocFrag.FirstChild);

			var customerDetailsDocFrag = RequestDoc.CreateDocumentFragment();
			customerDetailsDocFrag.InnerXml = Serialize(CustomerDetails);
			RequestElement.AppendChild((System.Xml.XmlElement)customerDetailsDocFrag.FirstChild);

			var encryptionFrag = RequestDoc.CreateDocumentFragment();
			encryptionFrag.InnerXml = Serialize(Encryption);
			RequestElement.AppendChild((System.Xml.XmlElement)encryptionFrag.FirstChild);

			var fullCCDetailsFrag = RequestDoc.CreateDocumentFragment();
			fullCCDetailsFrag.InnerXml = Serialize(FullCreditCardDetails);
			RequestElement.AppendChild((System.Xml.XmlElement)fullCCDetailsFrag.FirstChild);

			// AVS details are optional: when they are null no element is added, while the four
			// sections above are appended unconditionally.
			if (AVSDetails != null)
			{
				var avsFullDetailsFrag = RequestDoc.CreateDocumentFragment();
				avsFullDetailsFrag.InnerXml = Serialize(AVSDetails);
				RequestElement.AppendChild((System.Xml.XmlElement)avsFullDetailsFrag.FirstChild);
			}
		}
	}
	public class CreateRCCIResponse : LORRIRIAPaymentServiceResponse
	{
		/// <summary>
		/// Reads the CreateRCCIResult node of the response
		/// </summary>
		public CreateRCCIResponse(string responseXML) : base(responseXML)
		{
			// Only the first CreateRCCIResult element is kept; when none exists, Item(0) yields
			// null.
			ResponseResult = ResponseDoc.GetElementsByTagName("CreateRCCIResult").Item(0);
		}
	}
}
