/*
 * Loads reply text into an XmlDocument for subclasses to search, and turns XML strings into
 * objects via XmlSerializer.
 */
using System.Xml;

namespace NordeRo.GlobalBooker.PaymentServices.LORRIRIA
{
    public class LORRIRIAPaymentServiceResponse
    {
        public XmlDocument ResponseDoc { get; }
        public XmlNode ResponseResult { get; set; }

        public LORRIRIAPaymentServiceResponse (string responseXML)
        {
            ResponseDoc = new XmlDocument ();
            // A null resolver stops external DTDs or entities being fetched while loading;
            // malformed text makes LoadXml throw.
            ResponseDoc.XmlResolver = null;
            ResponseDoc.LoadXml (responseXML);
        }

        public T Deserialize<T>(string xml)
        {
            // Null or empty input returns default(T) instead of throwing.
            if (string.IsNullOrEmpty (xml)) {
                return default(T);
            }

            var xmlserializer = new System.Xml.Serialization.XmlSerializer (typeof(T));

            var settings = new System.Xml.XmlReaderSettings ();
            using (var textReader = new System.IO.StringReader (xml)) {
                using (var xmlReader = System.Xml.XmlReader.Create (textReader, settings)) {
                    return (T) xmlserializer.Deserialize (xmlReader);
                }
            }
        }
    }
}
