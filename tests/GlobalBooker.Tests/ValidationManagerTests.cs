/*
 * Checks the shared ValidationManager with fixed inputs for card numbers, card types, CVV, expiry,
 * names, passwords, phone numbers and emails. The Card and Expiry helpers gather the out
 * parameters the tests check into tuples and discard the rest, so each expectation fits on one
 * line. The expiry cases build their inputs from DateTime.Now, so they compare against the current
 * month.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using NordeRo.GlobalBooker.Managers;
using Xunit;

namespace GlobalBooker.Tests
{
    public class ValidationManagerTests
    {
        static readonly ValidationManager Validation = ValidationManager.Instance;

        // (formatted, max length, valid, complete, not accepted) for the typed number.
        static (string, int, bool, bool, bool) Card(string number, params string[] accepted)
        {
            // The first and sixth out values are discarded; the tuple keeps formatted text,
            // maximum length, valid, complete and not-accepted, in that order.
            Validation.ValidateCardNumber(number, new List<string>(accepted), out _, out string formatted, out int max, out bool valid, out bool complete, out _, out bool notAccepted);
            return (formatted, max, valid, complete, notAccepted);
        }

        static (string, bool, bool) Expiry(string typed)
        {
            Validation.ValidateCardExpiry(typed, out string formatted, out _, out _, out bool valid, out bool complete);
            return (formatted, valid, complete);
        }

        [Fact]
        public void CardNumberLengthFormatAndLuhnFollowTheCardType()
        {
            // A Visa number of 16 digits is grouped in fours, has a maximum of 16, and is valid
            // and complete.
            Assert.Equal(("4111 1111 1111 1111", 16, true, true, false), Card("4111 1111 1111 1111"));
            // Changing the last digit to 2 keeps the number complete but no longer valid.
            Assert.Equal(("4111 1111 1111 1112", 16, false, true, false), Card("4111111111111112"));
            // Thirteen digits are still valid but not complete.
            Assert.Equal(("4111 1111 1111 1", 16, true, false, false), Card("4111111111111"));
            // Seventeen digits, one more than the maximum, are neither valid nor complete.
            Assert.Equal(("4111 1111 1111 11111", 16, false, false, false), Card("41111111111111111"));
            // An Amex number has a maximum of 15 and is grouped 4, 6 and 5.
            Assert.Equal(("3782 822463 10005", 15, true, true, false), Card("378282246310005"));
            // An unfinished Amex number keeps the same grouping as far as it goes.
            Assert.Equal(("3782 822463 1", 15, true, false, false), Card("37828224631"));
            Assert.Equal(("6011 1111 1111 1117", 16, true, true, false), Card("6011111111111117"));

            // The gateway check takes the maximum length from the caller instead of the card type.
            Validation.ValidateGatewayCardNumber("4111111111111111", 16, out bool valid, out bool complete);
            Assert.True(valid && complete);
            Validation.ValidateGatewayCardNumber("4111111111111112", 16, out valid, out complete);
            Assert.False(valid);
            Validation.ValidateGatewayCardNumber("4111", 16, out valid, out complete);
            // Four digits pass as valid but not complete.
            Assert.True(valid && !complete);
        }

        [Fact]
        public void OnlyListedCardTypesAreAccepted()
        {
            // A type missing from the list gives empty text, a maximum of 0, both flags false, and
            // not-accepted true.
            Assert.Equal(("", 0, false, false, true), Card("378282246310005", "VISA", "MC"));
            // "amex" and "Visa" still match, so the list is compared without regard to case.
            Assert.False(Card("378282246310005", "amex").Item5);
            Assert.False(Card("5555555555554444", "MC").Item5);
            Assert.False(Card("4111111111111111", "Visa").Item5);
            // Visa is refused when the list holds only MC.
            Assert.True(Card("4111111111111111", "MC").Item5);
            // Types outside the six checked ones pass whatever the list holds.
            Assert.False(Card("30569309025904", "VISA").Item5);
        }

        [Fact]
        public void CvvLengthFollowsTheCardType()
        {
            // Amex takes a four-digit CVV and Visa a three-digit one; the length comes back
            // through the out parameter.
            Assert.True(Validation.IsValidCVV("1234", "3782 822463 10005", out int length) && length == 4);
            Assert.False(Validation.IsValidCVV("123", "3782 822463 10005", out _));
            Assert.True(Validation.IsValidCVV("123", "4111 1111 1111 1111", out length) && length == 3);
            // With no card number, even three digits are refused.
            Assert.False(Validation.IsValidCVV("123", "", out _));
        }

        [Fact]
        public void ExpiryMustBeAMonthNotYetPast()
        {
            DateTime now = DateTime.Now;
            // The slash is spaced out in the formatted text, so "12/99" becomes "12 / 99".
            Assert.Equal(("12 / 99", true, true), Expiry("12/99"));
            // The current month still counts as not yet past.
            Assert.Equal((now.ToString("MM / yy", CultureInfo.InvariantCulture), true, true), Expiry(now.ToString("MM/yy", CultureInfo.InvariantCulture)));
            Assert.False(Expiry(now.AddMonths(-1).ToString("MM/yy", CultureInfo.InvariantCulture)).Item2);
            // Months 13 and 00 fall outside 1 to 12 and are refused.
            Assert.False(Expiry("13/99").Item2);
            Assert.False(Expiry("00/99").Item2);
            Assert.True(Validation.IsValidExpiry("12", "2099"));
            // The year must have four digits; "209" is refused.
            Assert.False(Validation.IsValidExpiry("12", "209"));
            // While typing: a lone month digit above 1 gets its leading zero, 0 and 1 wait.
            Assert.Equal(("03", true, false), Expiry("3"));
            Assert.Equal(("1", true, false), Expiry("1"));
            // A blank entry formats to empty text and is not valid.
            Assert.Equal(("", false, false), Expiry(" "));
        }

        [Fact]
        public void NamesAllowOnlyTheirCharactersAndLength()
        {
            // Apostrophes and hyphens are allowed in a name; spaces and digits are not, and 30
            // characters is the most.
            Assert.True(Validation.IsNameValid("O'Brien-Smith"));
            Assert.False(Validation.IsNameValid("Ann Lee"));
            Assert.False(Validation.IsNameValid("Ann2"));
            Assert.True(Validation.IsNameValid(new string('a', 30)));
            Assert.False(Validation.IsNameValid(new string('a', 31)));
            // A full name allows spaces and digits but not "@", and stops at 100 characters.
            Assert.True(Validation.IsValidFullName("John Smith 2"));
            Assert.False(Validation.IsValidFullName("John@Smith"));
            Assert.True(Validation.IsValidFullName("Ann Smith-Jones"));
            Assert.False(Validation.IsValidFullName(new string('a', 101)));
            // Leading and trailing spaces and inner spaces are accepted in a first name.
            Assert.True(Validation.IsValidFirstName(" Anne-Marie "));
            Assert.False(Validation.IsValidFirstName("Ann!"));
            Assert.True(Validation.IsValidFirstName("Mary Ann"));
            Assert.True(Validation.IsValidLastName("Van der Berg"));
            // A null last name fails, as does a null first name in the length check below.
            Assert.False(Validation.IsValidLastName(null));
            Assert.True(Validation.IsValidLastNameLength(new string('a', 30)));
            Assert.False(Validation.IsValidLastNameLength(new string('a', 31)));
            Assert.False(Validation.IsValidFirstNameLength(null));
        }

        [Fact]
        public void PasswordNeedsSixCharactersAfterTrimAndMatchesExactly()
        {
            Assert.True(Validation.IsPasswordValid("abcdef"));
            // Trimmed, "  abc  " has only three characters, so it fails the six-character minimum.
            Assert.False(Validation.IsPasswordValid("  abc  "));
            Assert.False(Validation.IsPasswordValid(" "));
            Assert.True(Validation.IsPasswordMatch("Secret1", "Secret1"));
            // The match is exact, so a difference only in case fails.
            Assert.False(Validation.IsPasswordMatch("Secret1", "secret1"));
        }

        [Fact]
        public void PhoneAndEmailMustHaveTheirForm()
        {
            // Spaces are allowed in a mobile number, and at least eight digits are needed.
            Assert.True(Validation.IsMobileNumberValid("0412 345 678"));
            Assert.True(Validation.IsMobileNumberValid("12345678"));
            Assert.False(Validation.IsMobileNumberValid("1234567"));
            // A leading "+" is refused, as are 21 digits.
            Assert.False(Validation.IsMobileNumberValid("+61412345678"));
            Assert.False(Validation.IsMobileNumberValid(new string('1', 21)));
            // A number made only of whitespace does not count as provided.
            Assert.False(Validation.IsMobileNumberProvided(" "));
            Assert.True(Validation.IsEmailValid("ann@example.com"));
            Assert.False(Validation.IsEmailValid("ann.example.com"));
            Assert.False(Validation.IsEmailValid(" "));
        }
    }
}
