/*
 * Builds RealVault XML requests to create or edit a payer, store a card or cancel a card, and
 * wraps the replies. RealVaultRequest.ConstructDoc sets the type attribute, lets the base write
 * its common elements, adds orderid, then each subclass's own elements, and ends with sha1hash
 * over that subclass's HashFields. TimeStamp, MerchantID, PayerRef, the names and the password
 * come from the inherited RealexRequest members.
 */
using System.Security.Cryptography;
using System.Text;
using RealexPayments.RealAuth;

namespace NordeRo.GlobalBooker.PaymentServices.RealEx
{
    /// <summary>
    /// Card details for a RealVault card-new request.
    /// </summary>
    public class CreditCard
    {
        public string CardNumber { get; set; }
        /// <summary>MMYY</summary>
        public string ExpiryDate { get; set; }
        public string CardholderName { get; set; }
        public string CardType { get; set; }
    }

    /// <summary>
    /// A RealVault request: type attribute, merchantid, orderid, the request's own elements and
    /// sha1hash = sha1(sha1(timestamp.merchantid.orderid...fields).password), hex in lower case.
    /// The order id is the timestamp with the payer reference.
    /// </summary>
    public abstract class RealVaultRequest : RealexRequest
    {
        /// <summary>
        /// Value of the root's type attribute, such as "payer-new" or "card-new".
        /// </summary>
        private readonly string _type;

        protected RealVaultRequest(string url, string type) : base(url)
        {
            _type = type;
        }

        /// <summary>
        /// A TimeStamp of "T" and a PayerRef of "P1" give "T-P1".
        /// </summary>
        protected string OrderID => $"{TimeStamp}-{PayerRef}";

        /// <summary>
        /// These values are joined with dots into the first hash, so their order matters.
        /// </summary>
        protected abstract string[] HashFields { get; }

        protected abstract void AddElements();

        /// <summary>
        /// The type attribute goes on before the base writes its elements, orderid follows them,
        /// and sha1hash is appended last.
        /// </summary>
        public override void ConstructDoc()
        {
            var typeAttribute = RequestDoc.CreateAttribute("type");
            typeAttribute.Value = _type;
            Root.Attributes?.Append(typeAttribute);

            base.ConstructDoc();
            AddElement(Root, "orderid", OrderID);
            AddElements();
            AddElement(Root, "sha1hash", Hash(string.Join(".", HashFields)));
        }

        /// <summary>
        /// A null text leaves the element empty, giving &lt;number/&gt; when Card is null. The
        /// element is returned so that children can be nested under it.
        /// </summary>
        protected System.Xml.XmlElement AddElement(System.Xml.XmlNode parent, string name, string text = null)
        {
            var element = RequestDoc.CreateElement(name);
            if (text != null)
                element.InnerText = text;
            parent.AppendChild(element);
            return element;
        }

        /// <summary>
        /// Appends a child of Root that carries the reference as its ref attribute, such as
        /// &lt;payer ref="P1"&gt;.
        /// </summary>
        protected System.Xml.XmlElement AddPayerOrCard(string name, string reference)
        {
            var element = AddElement(Root, name);
            var refAttribute = RequestDoc.CreateAttribute("ref");
            refAttribute.Value = reference;
            element.Attributes.Append(refAttribute);
            return element;
        }

        /// <summary>
        /// Takes the hex of SHA-1 over the joined fields, then the hex of SHA-1 over that hex, a
        /// dot and NormalPassword.
        /// </summary>
        private string Hash(string blob)
        {
            using (var sha1 = SHA1.Create())
            {
                string first = HexEncode(sha1.ComputeHash(Encoding.UTF8.GetBytes(blob)));
                return HexEncode(sha1.ComputeHash(Encoding.UTF8.GetBytes(first + "." + NormalPassword)));
            }
        }
    }

    /// <summary>Creates the payer PayerRef with the customer's name.</summary>
    public class NewPayerRequest : RealVaultRequest
    {
        public NewPayerRequest(string url) : this(url, "payer-new") { }

        /// <summary>
        /// EditPayerRequest reuses these elements and this hash through this constructor, passing
        /// "payer-edit".
        /// </summary>
        protected NewPayerRequest(string url, string type) : base(url, type) { }

        /// <summary>
        /// Joins to "T.M.T-P1...P1": the two empty fields give three dots in a row.
        /// </summary>
        protected override string[] HashFields => new[] { TimeStamp, MerchantID, OrderID, "", "", PayerRef };

        protected override void AddElements()
        {
            var payer = AddPayerOrCard("payer", PayerRef);
            AddElement(payer, "firstname", FirstName);
            AddElement(payer, "surname", LastName);
        }
    }

    /// <summary>Updates the payer PayerRef; fails when there is no such payer.</summary>
    public class EditPayerRequest : NewPayerRequest
    {
        public EditPayerRequest(string url) : base(url, "payer-edit") { }
    }

    /// <summary>Stores Card for the payer PayerRef, under the card reference PayerRef.</summary>
    public class NewCardRequest : RealVaultRequest
    {
        public NewCardRequest(string url) : base(url, "card-new") { }

        public CreditCard Card { get; set; }

        /// <summary>
        /// Adds the cardholder name and number after the payer fields; a null Card joins as empty,
        /// so the blob ends in "...P1..".
        /// </summary>
        protected override string[] HashFields => new[] { TimeStamp, MerchantID, OrderID, "", "", PayerRef, Card?.CardholderName, Card?.CardNumber };

        protected override void AddElements()
        {
            // Both ref and payerref carry PayerRef, so the card reference equals the payer
            // reference.
            var card = AddElement(Root, "card");
            AddElement(card, "ref", PayerRef);
            AddElement(card, "payerref", PayerRef);
            AddElement(card, "number", Card?.CardNumber);
            AddElement(card, "expdate", Card?.ExpiryDate);
            AddElement(card, "chname", Card?.CardholderName);
            AddElement(card, "type", Card?.CardType);
        }
    }

    /// <summary>Removes the card stored under the reference PayerRef.</summary>
    public class DeleteCardRequest : RealVaultRequest
    {
        public DeleteCardRequest(string url) : base(url, "card-cancel-card") { }

        /// <summary>
        /// Joins to "T.M.P1.P1": unlike the other requests, the order id is not in the hash, though
        /// orderid is still written.
        /// </summary>
        protected override string[] HashFields => new[] { TimeStamp, MerchantID, PayerRef, PayerRef };

        protected override void AddElements()
        {
            var card = AddElement(Root, "card");
            AddElement(card, "ref", PayerRef);
            AddElement(card, "payerref", PayerRef);
        }
    }

    /// <summary>
    /// Reply wrappers that hand the XML to RealexResponse unchanged.
    /// </summary>
    public class EditPayerResponse : RealexResponse
    {
        public EditPayerResponse(string responseXML) : base(responseXML) { }
    }

    public class NewCardResponse : RealexResponse
    {
        public NewCardResponse(string responseXML) : base(responseXML) { }
    }

    public class DeleteCardResponse : RealexResponse
    {
        public DeleteCardResponse(string responseXML) : base(responseXML) { }
    }
}
