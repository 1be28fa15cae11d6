/*
 * Plain result holder: a ResultCode status with status and error text, plus card details such as
 * truncated PAN, expiry month and year, card type and masked number, all kept as strings.
 */
using System;

namespace NordeRo.GlobalBooker.Models
{
    public class RcciResult
    {
        #region Public Properties
        public ResultCode ResultStatus { get; set; }
        public string StatusDescription { get; set; }
        public string ErrorDescription { get; set; }
        public string RegisteredCreditCardId { get; set; }
        public string TruncatedPAN { get; set; }
        public string ExpiryMonth { get; set; }
        public string ExpiryYear { get; set; }
        public string CardType { get; set; }
        public string MaskedCardNumber { get; set; }
        #endregion

        #region Enum

        /// <summary>
        /// Values are numbered from zero in declared order, so Success is 0. Reordering changes the
        /// numbers behind any stored codes.
        /// </summary>
        public enum ResultCode
        {
            Success,

            InvalidRCCI,

            InvalidCreditCard,

            Error,

            InternalError
        }

        #endregion
    }
}
