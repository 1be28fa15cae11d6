/*
 * Holds a mobile number and PIN, with JSON-ignored forms of the number used for matching.
 * MatchingPhoneNumber keeps digits only, plus any leading plus, and MatchingPhoneNumberEx takes
 * the last nine of those characters.
 */
using System;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace NordeRo.GlobalBooker.Models
{
    public class TrackLorlaZaData : ICloneable
    {
        #region properties

        public int ID { get; set; }
        public string Mobile { get; set; }
        public int PIN { get; set; }

        public int FailedDeleteAttempt { get; set; }

        /// <summary>
        /// Removed spaces and junk from phone numbers. Augmented + as the first character if there was one there before
        /// </summary>
        [JsonIgnore]
        public string MatchingPhoneNumber
        {
            get
            {
                if (string.IsNullOrWhiteSpace(this.Mobile))
                    return string.Empty;

                bool hasPlusInFront = this.Mobile.StartsWith("+");
                // Every non-digit is removed, including the plus, which is why it was checked
                // first; "+44 7911 123456" becomes "447911123456" and is returned as
                // "+447911123456".
                string matchingTmtedPhoneNumber = Regex.Replace(this.Mobile, "[^0-9]", "");

                if (string.IsNullOrWhiteSpace(matchingTmtedPhoneNumber))
                    return "";

                return hasPlusInFront ? "+" + matchingTmtedPhoneNumber : matchingTmtedPhoneNumber;
            }
        }

        [JsonIgnore]
        public string MatchingPhoneNumberEx => this.MatchingPhoneNumber?.Length >= 9 ? this.MatchingPhoneNumber.Substring(Math.Max(this.MatchingPhoneNumber.Length - 9, 0)) : "";

        [JsonIgnore]
        public string UserName { get; set; }

        #endregion

        #region ICloneable Support

        public object Clone()
        {
            var clone = new TrackLorlaZaData();

            clone.ID = this.ID;
            clone.Mobile = this.Mobile?.Clone() as string;
            clone.PIN = this.PIN;
            clone.UserName = this.UserName?.Clone() as string;
            return clone;
        }

        #endregion
    }
}
