/*
 * Provides the shared base for Realex XML requests. The constructor creates a request root stamped
 * with the local time. ConstructDoc adds the merchant ID and is virtual so subclasses can extend
 * it. SubmitTransaction posts the document and builds the requested response type from the reply
 * text. NewPayerResponse is a thin wrapper over RealexResponse, and HexEncode turns bytes into
 * lowercase hex.
 */
using System;
using System.IO;
using RealexPayments.RealAuth;
using System.Xml;
using System.Net;
using System.Linq;


namespace NordeRo.GlobalBooker.PaymentServices.RealEx
{
	public class NewPayerResponse : RealexResponse
	{	
		public NewPayerResponse (string responseXML) : base(responseXML)
		{
		}
	}
	
	public class RealexRequest 
	{
		public string MerchantID { get; set; }
		public string PayerRef { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string NormalPassword { get; set; }
		
		public XmlDocument RequestDoc;
		public XmlNode Root;
		public string TimeStamp;
		readonly string  _url;
		
		public RealexRequest(string url)
		{
			_url = url.Clone() as string;
			// Fourteen digits of local time with no separators, fixed at construction and written
			// as the root's timestamp attribute.
			TimeStamp = DateTime.Now.ToString("yyyyMMddHHmmss");
			RequestDoc = new XmlDocument();
			Root = RequestDoc.AppendChild(RequestDoc.CreateElement("request"));
			
			var xa = RequestDoc.CreateAttribute("timestamp");
			xa.Value = TimeStamp;
			Root.Attributes?.Append(xa);
		}
			
		public virtual void ConstructDoc()
		{
			// The merchantid element is left out when the ID is null or empty.
			if (!string.IsNullOrEmpty(MerchantID))
			{
				//Merchant ID
				var midNode = RequestDoc.CreateElement("merchantid");
				midNode.InnerText = MerchantID;
				Root.AppendChild(midNode);
			}
		}
		
		public static string HexEncode(System.Collections.Generic.IEnumerable<byte> data)
		{
			// Each byte becomes two uppercase hex digits, and the whole string is then lowercased;
			// bytes 0x0A, 0xFF give "0AFF", then "0aff". Empty input gives an empty string.
			var rv = data.Aggregate("", (current, b) => current + b.ToString("X2"));
			rv = rv.ToLower();
			return rv;
		}		

		public T SubmitTransaction<T>()
		{
			var requestXML = RequestDoc.InnerXml;
			//Post Message
			var request = (HttpWebRequest)WebRequest.Create(_url);
			request.ContentType = "text/xml";
			request.UserAgent = "Realex Payments C# Sample Code.";
			request.Timeout = 45000;
			request.AllowAutoRedirect = false;
			// ContentLength counts UTF-8 bytes, not characters, which matches the StreamWriter's
			// default UTF-8 encoding used below.
			request.ContentLength = System.Text.Encoding.UTF8.GetByteCount(requestXML);
			request.Method = "POST";
			
			try
			{
				//Send Request
				var writer = new StreamWriter (request.GetRequestStream ());
				writer.Write(requestXML);
				writer.Flush();
				writer.Close();
				//Get Response
				var response = (HttpWebResponse)request.GetResponse ();
				var reader = new StreamReader (response.GetResponseStream () ?? throw new WebException());
				var responseXML = reader.ReadToEnd ();
				reader.Close ();

				// T must have a public constructor taking one string. A WebException while sending
				// or receiving, or a null response stream, returns default(T), which is null for
				// the response classes.
				return (T)Activator.CreateInstance( typeof(T), responseXML);
			}
			catch (WebException)
			{
					return default(T);
			}
		}
	}
}
