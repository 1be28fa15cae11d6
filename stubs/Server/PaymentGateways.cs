// Stand-ins for the card payment gateways the app posts to (/payments/lorriria: LORRIRIA RCCI
// SOAP 1.2, /payments/realex: Realex RealVault XML, /payments/bpoint: BPoint SOAP 1.1). They check
// the merchant credentials the service details hand out, register the card under a token made
// from the request, and charge nothing.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security;
using System.Text;
using System.Xml.Linq;
using Microsoft.AspNetCore.Http;

namespace Server
{
    internal sealed class PaymentGateways
    {
        private readonly StubServer _server;

        public PaymentGateways(StubServer server) => _server = server;

        private ServerState St => _server.State;

        public Reply Handle(string gateway, IQueryCollection query, string body)
        {
            XDocument request;
            try
            {
                request = XDocument.Parse(body);
            }
            catch (Exception)
            {
                return Reply.Text(400, "text/plain", "The request is not XML.");
            }
            string Value(string name) => request.Descendants().FirstOrDefault(e => e.Name.LocalName == name)?.Value;
            var settings = ServerData.Gateway(gateway.ToUpperInvariant(), _server.BaseUrl);
            return gateway.ToLowerInvariant() switch
            {
                "lorriria" => Lorriria(query["op"].ToString(), request, (string)settings["MerchantGroupId"]),
                "realex" => Realex(request.Root, Value, (string)settings["MerchantGroupId"]),
                "bpoint" => BPoint(request.Descendants().FirstOrDefault(e => e.Name.LocalName == "Body")?.Elements().FirstOrDefault()?.Name.LocalName, Value,
                    Value("username") == (string)settings["UserName"] && Value("password") == (string)settings["Password"] && Value("merchantNumber") == (string)settings["MerchantGroupId"]),
                _ => Reply.Text(404, "text/plain", "No such gateway: " + gateway)
            };
        }

        private string Register(string gateway, string token, string customerRef, string cardNumber, string expiry, string name)
        {
            if (!St.GatewayTokens.Any(t => t.Token == token))
                St.GatewayTokens.Add(new GatewayToken { Gateway = gateway, Token = token, CustomerRef = customerRef, CardNumber = cardNumber, Expiry = expiry, CardholderName = name });
            return token;
        }

        private static string Hash(string text, int length) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text))).Substring(0, length);

        /// <summary>The Luhn check digit test of a card number.</summary>
        private static bool Luhn(string number)
        {
            string digits = new string((number ?? "").Where(char.IsDigit).ToArray());
            int sum = digits.Reverse().Select((ch, i) => (ch - '0') * (i % 2 == 1 ? 2 : 1)).Sum(d => d > 9 ? d - 9 : d);
            return digits.Length >= 12 && sum % 10 == 0;
        }

        /// <summary>
        /// LORRIRIA RCCI service, SOAP 1.2, "?op=CreateRCCI|ValidateRCCI". The card details arrive
        /// encrypted, so the token (the first Value of the reply) is a hash of them and the customer id.
        /// </summary>
        private Reply Lorriria(string operation, XDocument request, string merchantGroup)
        {
            string Child(string parent, string child) =>
                request.Descendants().FirstOrDefault(e => e.Name.LocalName == parent)?.Elements().FirstOrDefault(e => e.Name.LocalName == child)?.Value;
            string code = "failure", error = null, token = null;
            if (operation == "CreateRCCI")
            {
                string customer = Child("CustomerID", "Value"), pan = Child("FullCreditCardDetails", "PAN");
                if (Child("MGID", "Value") != merchantGroup)
                    error = "Unknown merchant group.";
                else if (string.IsNullOrEmpty(pan))
                    error = "The card number is missing.";
                else
                {
                    token = Register("LORRIRIA", "RCCI" + Hash(customer + "|" + pan, 16), customer, null, null, null);
                    code = "success";
                }
            }
            else if (operation == "ValidateRCCI")
            {
                token = Child("RCCI", "Value");
                code = St.GatewayTokens.Any(t => t.Gateway == "LORRIRIA" && t.Token == token) ? "success" : "failure";
                error = code == "success" ? null : "Unknown RCCI.";
            }
            else
                return Reply.Text(404, "text/plain", "No such operation: " + operation);

            XNamespace soap = "http://www.w3.org/2003/05/soap-envelope", ns = "http://schemas.melbemex.com.au/external/2.26.0/PaymentGatewayCreditCardService";
            var result = new XElement(ns + (operation + "Result"),
                new XElement(ns + "Code", code), new XElement(ns + "StatusDescription", code == "success" ? "Card registered" : "Card not registered"),
                new XElement(ns + "ErrorDescription", error ?? ""));
            if (code == "success")
                result.Add(new XElement(ns + "RCCI", new XElement(ns + "Value", token)));
            var reply = new XDocument(new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap12", soap.NamespaceName),
                new XElement(soap + "Body", new XElement(ns + (operation + "Response"), result))));
            return Reply.Text(200, "application/soap+xml; charset=utf-8", reply.ToString(SaveOptions.DisableFormatting));
        }

        /// <summary>Realex RealVault: payer-new, payer-edit, card-new, card-cancel-card; result "00" on success.</summary>
        private Reply Realex(XElement request, Func<string, string> value, string merchant)
        {
            // Any sha1hash element sent with the request goes unchecked here, though the real
            // gateway verifies one.
            string type = (string)request?.Attribute("type"), payerRef = (string)request?.Element("payer")?.Attribute("ref") ?? value("payerref");
            string cardRef = value("ref") ?? payerRef, name = $"{value("firstname")} {value("surname")}".Trim();
            (string result, string message) = value("merchantid") != merchant ? ("508", "Invalid merchant id")
                : type switch
                {
                    "payer-new" when St.RealexPayers.ContainsKey(payerRef ?? "") => ("501", "Payer already exists"),
                    "payer-new" => Do(() => St.RealexPayers[payerRef ?? ""] = name, "Payer created"),
                    "payer-edit" when !St.RealexPayers.ContainsKey(payerRef ?? "") => ("501", "Payer does not exist"),
                    "payer-edit" => Do(() => St.RealexPayers[payerRef] = name, "Payer updated"),
                    "card-new" when !St.RealexPayers.ContainsKey(payerRef ?? "") => ("501", "Payer does not exist"),
                    "card-new" when !Luhn(value("number")) => ("509", "Invalid card number"),
                    "card-new" => Do(() => Register("REALEX", cardRef, payerRef, value("number"), value("expdate"), value("chname")), "Card stored"),
                    "card-cancel-card" when St.GatewayTokens.RemoveAll(t => t.Gateway == "REALEX" && t.Token == cardRef) == 0 => ("501", "Card does not exist"),
                    "card-cancel-card" => ("00", "Card removed"),
                    _ => ("506", "Unknown request type " + type)
                };
            var reply = new XElement("response", new XAttribute("timestamp", (string)request?.Attribute("timestamp") ?? ""),
                new XElement("merchantid", value("merchantid")), new XElement("orderid", value("orderid")),
                new XElement("result", result), new XElement("message", message));
            return Reply.Text(200, "text/xml", reply.ToString(SaveOptions.DisableFormatting));
        }

        private static (string, string) Do(Action action, string message)
        {
            action();
            return ("00", message);
        }

        /// <summary>BPoint token service (SOAP 1.1, urn:Eve_1_4_4): AddToken, SearchTokens, DeleteToken.</summary>
        private Reply BPoint(string operation, Func<string, string> value, bool credentialsValid)
        {
            string token = null;
            (bool ok, string message) = !credentialsValid ? (false, "Invalid credentials")
                : operation switch
                {
                    "AddToken" when !Luhn(value("CardNumber")) => (false, "Invalid card number"),
                    "AddToken" => (true, "Token created"),
                    "SearchTokens" => St.GatewayTokens.Any(t => t.Gateway == "BPOINT" && t.Token == value("Token")) ? (true, "Token found") : (false, "Token not found"),
                    "DeleteToken" => St.GatewayTokens.RemoveAll(t => t.Gateway == "BPOINT" && t.Token == value("token")) > 0 ? (true, "Token deleted") : (false, "Token not found"),
                    _ => (false, "Unknown operation " + operation)
                };
            if (ok && operation == "AddToken")
                token = Register("BPOINT", "BP" + Hash(value("CRN1") + "|" + value("CardNumber") + "|" + value("ExpiryDate"), 14), value("CRN1"),
                    value("CardNumber"), value("ExpiryDate"), null);
            string result = token == null ? "" : $"<{operation}Result><Token>{SecurityElement.Escape(token)}</Token></{operation}Result>";
            string envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                              $"<{operation}Response xmlns=\"urn:Eve_1_4_4\">{result}<response><ResponseCode>{(ok ? "SUCCESS" : "ERROR")}</ResponseCode>" +
                              $"<ResponseMessage>{SecurityElement.Escape(message)}</ResponseMessage></response></{operation}Response></soap:Body></soap:Envelope>";
            return Reply.Text(200, "text/xml; charset=utf-8", envelope);
        }
    }
}
