/*
 * Loads a Realex XML reply and keeps the first result element as an integer code and the first
 * message element as text.
 */
using System;
using System.Xml;
namespace RealexPayments.RealAuth
{
	public class RealexResponse
	{
		public RealexResponse (string responseXML)
		{
			ResponseDoc = new XmlDocument ();
			ResponseDoc.LoadXml (responseXML);
			// An absent element or non-numeric result text throws here.
			ResultCode = Convert.ToInt32 (ResponseDoc.GetElementsByTagName ("result") [0].InnerText);
			ResultMessage = ResponseDoc.GetElementsByTagName ("message") [0].InnerText;
		}

		public int ResultCode { get; private set; }

		public string ResultMessage { get; private set; }

		public XmlDocument ResponseDoc { get; private set; }
	}
}
