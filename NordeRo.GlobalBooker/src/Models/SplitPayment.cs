/*
 * Plain JSON-serialized record of one share of a split payment: token, mobile, request status,
 * user ID and authorised amount. The JSON-ignored members are not sent: UserName, plus two
 * normalized forms of Mobile used to match phone numbers.
 */
using System;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace NordeRo.GlobalBooker.Models
{
    public class SplitPayment : ICloneable
    {
        public string Token { get; set; }
        
        public string Mobile { get; set; }
        
        public SplitPaymentRequestStatusType RequestStatus { get; set; }

        
        [JsonIgnore]
        public string MatchingPhoneNumber
        { 
            get
            {
                if (string.IsNullOrWhiteSpace(Mobile))
                    return string.Empty;
                
                // Only a leading '+' is kept. For "+1 (234) 567-890" the digits become
                // "1234567890" and the result is "+1234567890".
                var isInternationalNumber = Mobile.StartsWith("+");

                //  Strip out all except numbers
                var strippedNumber = Regex.Replace(Mobile, "[^0-9]", "");
                return string.IsNullOrWhiteSpace(strippedNumber) ?
                    "" :
                    isInternationalNumber ? $"+{strippedNumber}" : strippedNumber;
            }
        }

        /// <summary>
        /// Returns the last nine characters of MatchingPhoneNumber, or empty when it is shorter
        /// than nine. "+1234567890" gives "234567890", but a nine-character "+12345678" is returned
        /// whole, plus sign included.
        /// </summary>
        [JsonIgnore]
        public string MatchingPhoneNumberEx => MatchingPhoneNumber?.Length >= 9 ?
            MatchingPhoneNumber.Substring(Math.Max(MatchingPhoneNumber.Length - 9, 0)) :
            "";

        public string UserID { get; set; }
        
        [JsonIgnore]
        public string UserName { get; set; }
        
        public decimal AuthorisedAmount { get; set; }
        
        public object Clone()
        {
            return new SplitPayment
            {
                Token = Token?.Clone() as string,
                Mobile = Mobile?.Clone() as string,
                RequestStatus = RequestStatus,
                UserID = UserID?.Clone() as string,
                AuthorisedAmount = AuthorisedAmount,
                UserName = UserName?.Clone() as string
            };
        }
    }
}
