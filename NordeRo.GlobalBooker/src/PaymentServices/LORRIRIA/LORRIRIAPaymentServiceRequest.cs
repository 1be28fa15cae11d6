/*
 * Builds a SOAP 1.2 envelope whose body holds an operation element wrapping a request element
 * seeded with the serialized GPS location, then posts it and turns the reply into a response
 * object. The whole skeleton is built in the base constructor, so subclasses can only add to
 * RequestElement afterwards. SubmitRequest sends RequestDoc as it stands, picks the response class
 * by name, passes it the raw reply text, and returns null on any failure.
 */
using System;
using System.Net;
using System.Text;
using System.Xml;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.PaymentServices.LORRIRIA {
    public class LORRIRIAPaymentServiceRequest {
        public enum RequestType {
            CreateRCCI,
            ValidateRCCI
        }

        public XmlDocument RequestDoc { get; set; }
        public XmlElement RequestElement { get; set; }
        public RequestType ReqType { get; set; }
        public GPSLocation GPSLocation { get; set; }

        public LORRIRIAPaymentServiceRequest (GPSLocation location)
        {
            RequestDoc = new XmlDocument ();
            GPSLocation = location;
            RequestDoc.LoadXml (@"<soap12:Envelope xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:soap12=""http://www.w3.org/2003/05/soap-envelope""><soap12:Body></soap12:Body> </soap12:Envelope>");
            var body = RequestDoc.GetElementsByTagName ("soap12:Body").Item (0);

            // GetType() gives the most derived type even inside the base constructor, so a
            // CreateRCCIRequest yields CreateRCCI and every other type, the base class included,
            // yields ValidateRCCI.
            ReqType = GetType () == typeof(CreateRCCIRequest) ? RequestType.CreateRCCI : RequestType.ValidateRCCI;

            var op = RequestDoc.CreateElement ((ReqType == RequestType.CreateRCCI) ? "CreateRCCI" : "ValidateRCCI");
            // A plain "xmlns" attribute leaves the elements in no namespace in the document, but it
            // is written out as the default namespace, so in the sent text the operation, the
            // request and the elements appended to it all belong to the service namespace.
            var attr = RequestDoc.CreateAttribute ("xmlns");
            attr.Value = "http://schemas.melbemex.com.au/external/2.26.0/PaymentGatewayCreditCardService";
            op.Attributes.Append (attr);

            body.AppendChild (op);
            RequestElement = RequestDoc.CreateElement ("request");
            op.AppendChild (RequestElement);

            var locStr = Serialize (GPSLocation);
            var preProcDoc = RequestDoc.CreateDocumentFragment ();
            preProcDoc.InnerXml = locStr;
            // The fragment's first child is kept only when it is an element; if serialization
            // yields no leading element, nothing is appended.
            var preProcElem = preProcDoc.FirstChild as XmlElement;
            if (preProcElem != null) {
                RequestElement.AppendChild (preProcElem);
            }
        }

        /// <summary>
        /// Does nothing here, and SubmitRequest does not call it, so whatever an override builds
        /// must be run before submitting.
        /// </summary>
        public virtual void ConstructDoc ()
        {
        }

        public object SubmitRequest (string url)
        {
            var sbut = RequestDoc.InnerXml;
            // ServicePointManager is process-wide, so this sets TLS 1.2 for every later request in
            // the process, not just this one.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            // The enum name becomes the op query value, e.g. url?op=ValidateRCCI; the timeout
            // below is in milliseconds, so 45 seconds.
            var request = WebRequest.CreateHttp (url + "?op=" + ReqType.ToString ());
            request.ContentType = "application/soap+xml; charset=utf-8";
            request.Timeout = 45000;
            request.Method = "POST";
            request.SendChunked = true;
            try {
                using (var requestStream = request.GetRequestStream ()) {
                    using (var streamWriter = new System.IO.StreamWriter (requestStream)) {
                        streamWriter.Write (sbut);
                        streamWriter.Flush ();
                        streamWriter.Close ();
                    }
                }

                var httpResponse = (HttpWebResponse) request.GetResponse ();
                var streamReader = new System.IO.StreamReader (httpResponse.GetResponseStream ());
                var result = streamReader.ReadToEnd ();
                streamReader.Close ();

                var respTypeName = GetType ().FullName;
                // Every "Request" in the full name becomes "Response", e.g.
                // ...LORRIRIA.ValidateRCCIRequest maps to ...LORRIRIA.ValidateRCCIResponse.
                var repsonseTypeName = respTypeName.Replace ("Request", "Response");
                // With no assembly-qualified name, Type.GetType searches only the calling assembly
                // and the core library; a missing type or string constructor gives null.
                var responseObjectTypeName = Type.GetType (repsonseTypeName);
                var constructorParams = new Type[] { typeof(string) };
                if ((responseObjectTypeName != null)) {
                    var constructor = responseObjectTypeName.GetConstructor (constructorParams);
                    if ((constructor != null)) {
                        var invokeParams = new string[] { result };
                        return constructor.Invoke (invokeParams);
                    }
                }
                return null;
            } catch (Exception) {
                return null;
            }
        }


        public string Serialize<T> (T value)
        {
            if ((value == null)) {
                return null;
            }

            var ns = new System.Xml.Serialization.XmlSerializerNamespaces ();
            // Mapping an empty prefix to an empty namespace stops the serializer adding xsi and
            // xsd declarations to the root.
            ns.Add ("", "");

            var xmlserializer = new System.Xml.Serialization.XmlSerializer (typeof(T));

            var settings = new XmlWriterSettings ();
            settings.Encoding = new UnicodeEncoding (false, false); // no BOM in a .NET string
            settings.Indent = false;
            // The text is parsed as a fragment inside RequestDoc, where an XML declaration is not
            // allowed.
            settings.OmitXmlDeclaration = true;

            using (var stringWriter = new System.IO.StringWriter ()) {
                using (var xmlWriter = System.Xml.XmlWriter.Create (stringWriter, settings)) {
                    xmlserializer.Serialize (xmlWriter, value, ns);
                }
                return stringWriter.ToString ();
            }
        }
    }
}
