namespace NordeRo.GlobalBooker.Managers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Card.IO;
    using Extensions;

    /// <summary>
    /// Singleton holding input validation rules for sign-up, profile and payment card forms; it
    /// keeps no per-call state, so calls can share the one instance.
    /// </summary>
    public class ValidationManager
    {
        /// <summary>
        /// Lazy defers construction to the first Instance read, and its default mode makes that
        /// creation thread-safe.
        /// </summary>
        private static readonly Lazy<ValidationManager> Lazy = new Lazy<ValidationManager>(() => new ValidationManager());

        public static ValidationManager Instance => Lazy.Value;

        public bool IsNameValid(string name)
        {
            // Letters, quotes and hyphens only, 1 to 30 characters; spaces and digits fail. The
            // 250 ms timeout makes a slow match throw rather than hang.
            return !string.IsNullOrWhiteSpace(name) && Regex.IsMatch(name, "^[a-z\"''-]{1,30}$", RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
        }

        public bool IsValidFullName(string name)
        {
            return !string.IsNullOrWhiteSpace(name) && Regex.IsMatch(name, "^[a-z0-9\"'+_ '-]{1,100}$", RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
        }

        public bool IsValidFirstName(string firstName)
        {
            // Trim runs before the null check, so a null first name throws here instead of
            // returning false.
            return !string.IsNullOrWhiteSpace(firstName.Trim()) && Regex.IsMatch(firstName.Trim(), "^[a-z0-9\"''\\s-]{1,30}$", RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
        }

        public bool IsValidFirstNameLength(string firstName)
        {
            // A null name gives a null comparison, which becomes false, so null counts as invalid.
            return firstName?.Length <= 30;
        }

        public bool IsValidLastNameLength(string lastName)
        {
            return lastName?.Length <= 30;
        }

        public bool IsValidLastName(string lastName)
        {
            return !string.IsNullOrWhiteSpace(lastName) && Regex.IsMatch(lastName, "^[a-z0-9\"''\\s-]{1,30}$", RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
        }

        public bool IsValidContactNumber(string lastName)
        {
            // This checks only that the length is at most 20, with null giving false; the
            // characters themselves are not checked.
            return lastName?.Length <= 20;
        }

        public bool IsValueTooLong(string value, int limit)
        {
            // Throws on null; callers must pass a non-null value.
            return value.Length > limit;
        }

        public bool IsPasswordValid(string password)
        {
            // The trimmed length must be at least 6, so "  abc  " fails even though its raw length
            // is 7.
            return !string.IsNullOrWhiteSpace(password) && password.Trim().Length >= 6;
        }

        public bool IsPasswordMatch(string p1, string p2)
        {
            // Case-sensitive ordinal match; throws if p1 is null, but a null p2 simply gives
            // false.
            return p1.Equals(p2);
        }

        public bool IsMobileNumberProvided(string mobile)
        {
            return !string.IsNullOrWhiteSpace(mobile);
        }

        public bool IsMobileNumberValid(string mobile)
        {
            // Digits and spaces only, 8 to 20 characters in all, so "0412 345 678" passes and a
            // leading '+' fails.
            var pattern = "^[\\d ]{8,20}$";
            var result = Regex.Match(mobile, pattern, RegexOptions.IgnoreCase);
            return result.Success;
        }

        public bool IsEmailValid(string email)
        {
            return !string.IsNullOrWhiteSpace(email) && Android.Util.Patterns.EmailAddress.Matcher(email).Matches();
        }

        public bool IsValueProvided(string value)
        {
            return !string.IsNullOrWhiteSpace(value);
        }

        public bool IsCardHolderNameValid(string val)
        {
            var trimSpaceName = val.Trim();
            // Needs an inner space after trimming, which means at least two words, as in "A B".
            return !string.IsNullOrWhiteSpace(trimSpaceName) && trimSpaceName.Contains(" ") && trimSpaceName.Length >= 3;
        }

        public bool IsSameText(string firstString, string secondString)
        {
            return string.CompareOrdinal(firstString, secondString) == 0;
        }

        /// <summary>
        /// Validates the card number.
        /// </summary>
        /// <param name="cardNumber">The given card number.</param>
        /// <param name="acceptedCardTypes">The list of accepted card types</param>
        /// <param name="cardType">Resulting card type of the <paramref name="cardNumber"/></param>
        /// <param name="formattedCardNumber">The formatted card number.</param>
        /// <param name="maxCardLength">Max card length based on type.</param>
        /// <param name="isValidCardNumber">Boolean describing if the given card number is valid.</param>
        /// <param name="isCompleteCardNumber">Boolean describing if the given card number is complete.</param>
        /// <param name="maskedCardNumber">The masked card number.</param>
        public void ValidateCardNumber(string cardNumber, List<string> acceptedCardTypes, out string cardType, out string formattedCardNumber, out int maxCardLength, out bool isValidCardNumber, out bool isCompleteCardNumber, out string maskedCardNumber, out bool unAcceptedCardType)
        {
            // Card.IO works out the type, length and format; spaces are removed first so the
            // unformatted length can be compared with the type's length.
            var cardNumberString = cardNumber?.Clone().ToString();
            // Create sample credit card object and assigns the card number value
            // This then allows us to do all the cool validations that they have for us
            var cardInfo = new CreditCard { CardNumber = cardNumberString?.Replace(" ", "") };
            formattedCardNumber = cardInfo.CardNumber;
            unAcceptedCardType = false;

            // Clear our variables first
            cardType = cardInfo.CardType.GetDisplayName("en-US");
            maskedCardNumber = "**** **** **** " + cardInfo.LastFourDigitsOfCardNumber;
            // Default of 19 digits, kept for any type that none of the branches below recognise.
            maxCardLength = 19;

            // Validate for Accepted Card Types
            if (acceptedCardTypes?.Count > 0)
            {
                // Only these six types are checked against the accepted list; any other type skips
                // the check and goes through.
                if (string.CompareOrdinal(cardType, "AmEx") == 0 || string.CompareOrdinal(cardType, "American Express") == 0 || string.CompareOrdinal(cardType, "JCB") == 0 || string.CompareOrdinal(cardType, "Visa") == 0 || string.CompareOrdinal(cardType, "MasterCard") == 0 || string.CompareOrdinal(cardType, "Discover") == 0)
                {
                    var foundAcceptedCard = false;
                    foreach (var acceptedCardType in acceptedCardTypes)
                    {
                        // The accepted-list entries use codes such as "AMEX" and "MC", which map
                        // onto Card.IO's display names; all other types compare by upper-cased
                        // name.
                        if ((string.CompareOrdinal(cardType, "AmEx") == 0 || string.CompareOrdinal(cardType, "American Express") == 0) && string.CompareOrdinal(acceptedCardType.ToUpper(), "AMEX") == 0)
                        {
                            foundAcceptedCard = true;
                            break;
                        }

                        if (string.CompareOrdinal(cardType, "MasterCard") == 0 && string.CompareOrdinal(acceptedCardType.ToUpper(), "MC") == 0)
                        {
                            foundAcceptedCard = true;
                            break;
                        }

                        if (string.CompareOrdinal(cardType.ToUpper(), acceptedCardType.ToUpper()) == 0)
                        {
                            foundAcceptedCard = true;
                            break;
                        }
                    }

                    unAcceptedCardType = !foundAcceptedCard;

                    if (unAcceptedCardType)
                    {
                        // A rejected type clears every output and sets the max length to 0, which
                        // the input field can use to block further typing.
                        isValidCardNumber = false;
                        isCompleteCardNumber = false;

                        formattedCardNumber = string.Empty;
                        maskedCardNumber = string.Empty;
                        maxCardLength = 0;
                        return;
                    }
                }
            }

            // Check if AMEX Card
            if (string.CompareOrdinal(cardType, "AmEx") == 0 || string.CompareOrdinal(cardType, "American Express") == 0)
            {
                // A complete AmEx number takes the library format; a partial one gets gaps at 4
                // and 10, giving "3782 822463 1".
                maxCardLength = cardInfo.CardType.NumberLength();

                if (cardInfo.CardNumber?.Length == maxCardLength)
                {
                    // Format card number based from the library
                    formattedCardNumber = cardInfo.FormattedCardNumber;
                }
                else
                {
                    // Places gaps after number: 1-4, 5-10, 11-15
                    if (formattedCardNumber?.Length > 10)
                    {
                        // Gaps are inserted from the rightmost position first, so earlier inserts
                        // do not shift the later offsets.
                        formattedCardNumber = formattedCardNumber.Insert(10, " ");
                    }

                    if (formattedCardNumber?.Length > 4)
                    {
                        formattedCardNumber = formattedCardNumber.Insert(4, " ");
                    }
                }
            }
            else
            {
                // Check if VISA / MasterCard / JCB / Discover
                if (string.CompareOrdinal(cardType, "JCB") == 0)
                {
                    maxCardLength = cardInfo.CardType.NumberLength();
                }
                else if (string.CompareOrdinal(cardType, "Visa") == 0)
                {
                    maxCardLength = cardInfo.CardType.NumberLength();
                }
                else if (string.CompareOrdinal(cardType, "MasterCard") == 0)
                {
                    maxCardLength = cardInfo.CardType.NumberLength();
                }
                else if (string.CompareOrdinal(cardType, "Discover") == 0) // Only validate Discover if statement matches
                {
                    // Discover takes its library length only for these prefixes; any other
                    // Discover number keeps the default 19.
                    if (formattedCardNumber?.StartsWith("6011") == true || formattedCardNumber?.StartsWith("622") == true || formattedCardNumber?.StartsWith("644") == true || formattedCardNumber?.StartsWith("645") == true || formattedCardNumber?.StartsWith("646") == true || formattedCardNumber?.StartsWith("647") == true || formattedCardNumber?.StartsWith("648") == true || formattedCardNumber?.StartsWith("649") == true || formattedCardNumber?.StartsWith("65") == true)
                    {
                        maxCardLength = cardInfo.CardType.NumberLength();
                    }
                }

                if (cardInfo.CardNumber?.Length == maxCardLength)
                {
                    // Format card number based from the library
                    formattedCardNumber = cardInfo.FormattedCardNumber;
                }
                else
                {
                    // Places gaps after number: 1-4, 5-8, 9-12, 13-16
                    if (formattedCardNumber?.Length > 12)
                    {
                        // Inserting at 12, then 8, then 4 gives "4111 1111 1111 1" and leaves each
                        // offset valid.
                        formattedCardNumber = formattedCardNumber.Insert(12, " ");
                    }

                    if (formattedCardNumber?.Length > 8)
                    {
                        formattedCardNumber = formattedCardNumber.Insert(8, " ");
                    }

                    if (formattedCardNumber?.Length > 4)
                    {
                        formattedCardNumber = formattedCardNumber.Insert(4, " ");
                    }
                }
            }

            // Check if Card is completed and valid
            isValidCardNumber = IsValidLuhnForCreditCardNumber(cardInfo.CardNumber, maxCardLength) && cardInfo.CardNumber?.Length <= maxCardLength;
            // The number is complete only when its digit count equals the type length exactly.
            isCompleteCardNumber = cardInfo.CardNumber?.Length == maxCardLength;
        }

        /// <summary>
        /// Validates the gateway card number.
        /// </summary>
        /// <param name="cardNumber">The provided card number.</param>
        /// <param name="maxCardLength">The maximum card length.</param>
        /// <param name="isValidCardNumber">Boolean value describing if the card number is valid.</param>
        /// <param name="isCompleteCardNumber">Boolean describing if the provided card number is valid.</param>
        public void ValidateGatewayCardNumber(string cardNumber, int maxCardLength, out bool isValidCardNumber, out bool isCompleteCardNumber)
        {
            // Check if Card is completed and valid
            isValidCardNumber = isValidCardNumber = IsValidLuhnForCreditCardNumber(cardNumber, maxCardLength) && cardNumber.Length <= maxCardLength && cardNumber.Length >= 0;
            // Throws on a null cardNumber. Luhn runs only at full length, so a partial number
            // counts as valid.
            isCompleteCardNumber = cardNumber.Length == maxCardLength;
        }

        /// <summary>
        /// Validates the card expiration value.
        /// </summary>
        /// <param name="cardExpiry">Card expiry.</param>
        /// <param name="formattedCardExpiry">Formatted card expiry.</param>
        /// <param name="month">Card expiration month.</param>
        /// <param name="year">Card expiration year.</param>
        /// <param name="isValidExpiry">Indicates if card expiry value is valid.</param>
        /// <param name="isCompleteExpiry">Indicates if the card expiry value is complete.</param>
        public void ValidateCardExpiry(string cardExpiry, out string formattedCardExpiry, out string month, out string year, out bool isValidExpiry, out bool isCompleteExpiry)
        {
            // Handle if value is null or whitespaces
            if (string.IsNullOrWhiteSpace(cardExpiry))
            {
                formattedCardExpiry = string.Empty;
                month = string.Empty;
                year = string.Empty;
                isValidExpiry = false;
                isCompleteExpiry = false;
            }
            else
            {
                // Clone the value
                var cardExpiryString = cardExpiry.Clone().ToString();

                // Remove whitespaces
                var formattedExpiry = cardExpiryString.ToCharArray().Where(c => !char.IsWhiteSpace(c) && c != '/').Select(c => c.ToString()).Aggregate(string.Empty, (a, b) => a + b);
                // Spaces and slashes are stripped before re-formatting, so "12/ 25" becomes "1225"
                // and is shown as "12 / 25".
                formattedCardExpiry = formattedExpiry;

                // Split month expirty into month and year
                if (formattedExpiry.Length >= 2)
                {
                    month = formattedExpiry.Substring(0, 2);
                    year = formattedExpiry.Substring(2);

                    if (formattedExpiry.Length > 2)
                        formattedCardExpiry = formattedCardExpiry.Insert(2, " / ");
                }
                else
                {
                    month = formattedExpiry.Substring(0);
                    year = "";
                }

                // Shortcut Validate if Complete Expiration Input
                isValidExpiry = IsValidExpiry(month, year);

                // Try partial validation for card validation
                if (isValidExpiry == false)
                    isValidExpiry = IsPartialValidExpiry(month, year);

                // Append extra zero on single digit month expiry values such as 3 -> 03
                if (isValidExpiry)
                {
                    if (month?.Length == 1 && year.Length == 0)
                    {
                        // If the month is valid but the values starts with two 0 then pad one
                        if (int.TryParse(month, out var parsedMonth))
                        {
                            // A single digit above 1 cannot begin a two-digit month, so "3"
                            // becomes "03"; "0" and "1" stay as typed so the user can go on
                            // typing.
                            if (parsedMonth > 1)
                                formattedCardExpiry = month.PadLeft(2, '0');
                        }
                    }
                }

                // Validate if complete expiry year input is provided
                isCompleteExpiry = formattedExpiry.Length >= 4;
            }
        }

        /// <summary>
        /// Validates if the cvv is correct.
        /// </summary>
        /// <param name="cardCvv">Card CVV.</param>
        /// <param name="formattedCardNumber">Card Number.</param>
        /// <param name="validLength" >Resulting CVV valid length.</param>
        public bool IsValidCVV(string cardCvv, string formattedCardNumber, out int validLength)
        {
            var cardNumberString = formattedCardNumber?.Replace(" ", "");

            // Return CVV.Length of 4 if card number string is empty
            validLength = 4;

            if (string.IsNullOrWhiteSpace(cardNumberString) || cardNumberString.Length == 0)
                return false;

            var cardInfo = new CreditCard { CardNumber = cardNumberString };
            validLength = cardInfo.CardType.CvvLength();

            // There are scenarios where the user typed multiple blank spaces, hence the return may be false.
            return cardCvv.Length == cardInfo.CardType.CvvLength();
        }

        /// <summary>
        /// Validates the card number's validity using the Luhn formula.
        ///
        /// The Luhn algorithm basically deals with the validation of credit card numbers.It validates a credit card number and is not intended to validate the authenticity of that number.
        /// A valid number is one that can potentially be issued to a genuine cardholder.
        /// For more into check https://inchoo.net/dev-talk/csharp-credit-card-validator-using-luhn-algorithm/
        /// </summary>
        private bool IsValidLuhnForCreditCardNumber(string cardNumber, int maxCardLength, int minCardLength = 0)
        {
            // Luhn runs only when the length equals the max, or at least minCardLength if that is
            // set; any other length returns true, so partial input is not flagged.
            if (cardNumber?.Length == maxCardLength || (minCardLength > 0 && cardNumber?.Length >= minCardLength))
            {
                // Accept only DIGITS 0-9
                if (cardNumber.Any(c => !char.IsDigit(c))) return false;

                // Counting from the right, every second digit is doubled with a shift, and 9 is
                // subtracted when the result exceeds 9. For example, 7 doubles to 14, which
                // becomes 5.
                var sum = cardNumber.Select((c, i) => ((c - '0') << ((cardNumber.Length - i - 1) & 1))).Select(n => n > 9 ? n - 9 : n).Sum();

                // An all-zero number sums to 0, and sum > 0 rejects it.
                return sum % 10 == 0 && sum > 0;
            }

            return true;
        }
        public bool IsValidExpiry(string monthString, string yearString)
        {
            return IsValidExpiryLength(monthString, yearString) && IsValidExpiryDate(monthString, yearString);
        }

        private bool IsValidExpiryLength(string monthString, string yearString)
        {
            // Month must be 2 digits; year must be 2 or 4 digits.
            return monthString.Length == 2 && (yearString.Length == 2 || yearString.Length == 4);
        }

        private bool IsValidExpiryDate(string monthString, string yearString)
        {
            var valid = false;

            var year = 0;
            if (int.TryParse(monthString, out var month))
            {
                if (month > 0 && month <= 12)
                    valid = true;
            }

            if (valid)
            {
                valid = int.TryParse(yearString, out year);
            }

            return valid && IsValidWithMonthYear(month, year);
        }

        private bool IsValidWithMonthYear(int month, int year)
        {
            var currentDate = DateTime.Now;
            var valid = false;

            // Compares against the two-digit current year, so a four-digit year such as 2030 is
            // always greater and passes.
            if (currentDate.Year % 100 < year)
                valid = true;
            else if (currentDate.Year % 100 == year)
                valid = currentDate.Month <= month;

            return valid;
        }

        private bool IsPartialValidExpiry(string monthString, string yearString)
        {
            if (IsValidExpiryLength(monthString, yearString))
                return IsValidExpiryDate(monthString, yearString);

            //Do a Partial Validation (ie: Month is 0, 1)
            var isPartialValidity = false;

            var parsedSucceed = int.TryParse(monthString, out var parsedMonth);
            if (parsedSucceed)
            {
                // Accepts partial months such as "0" or "1" while typing; a month above 12 or a
                // year longer than 4 digits fails.
                isPartialValidity = parsedMonth <= 12 && yearString.Length <= 4;
            }

            return isPartialValidity;
        }
    }
}
