/*
 * XML-serializable customer record read or written under a CustomerDetails root element, holding
 * an identifier, names and contact fields.
 */
using System;
using System.Xml.Serialization;

namespace NordeRo.GlobalBooker.Models
{
    [Serializable]
    [XmlRoot("CustomerDetails")]
    public class MTICCCustomerDetails
    {
        /// <summary>
        /// The element name is CustomerId, spelled differently from the property.
        /// </summary>
        [XmlElement("CustomerId")]
        public CustomerId CustomerID { get; set; }

        public string FirstName { get; set; }

        [XmlElement("Surname")]
        public string SurName { get; set; }

        public string ContactEmail { get; set; }
        public string ContactPhone { get; set; }
    }
}
