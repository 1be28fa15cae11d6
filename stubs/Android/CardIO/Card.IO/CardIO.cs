// Stand-in for Card.IO (card.io Android SDK): the scanner activity reports cancel at once (its
// result carries no card), so cards are typed in; CreditCard and CardType work out a typed card
// number's network from its leading digits (issuer ranges), with the network's number and CVV
// lengths and the usual digit grouping.
using System;
using System.Linq;
using Android.App;
using Android.OS;

namespace Card.IO
{
    public partial class CardIOActivity : Activity
    {
        /// <summary>
        /// None of these extras is read by this stub's activity, while card.io's scanner activity
        /// acts on them.
        /// </summary>
        public const string ExtraScanResult = "io.card.payment.scanResult";
        public const string ExtraRequireExpiry = "io.card.payment.requireExpiry";
        public const string ExtraRequireCvv = "io.card.payment.requireCVV";
        public const string ExtraRequirePostalCode = "io.card.payment.requirePostalCode";
        public const string ExtraUseCardioLogo = "io.card.payment.useCardIOLogo";
        public const string ExtraNoCamera = "io.card.payment.noCamera";
        public const string ExtraKeepApplicationTheme = "io.card.payment.keepApplicationTheme";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetResult(Result.Canceled);
            Finish();
        }
    }

    public partial class CreditCard : Java.Lang.Object
    {
        public string CardNumber { get; set; }
        public string Cvv { get; set; }
        public int ExpiryMonth { get; set; }
        public int ExpiryYear { get; set; }
        public string CardholderName { get; set; }

        public CardType CardType => CardType.FromCardNumber(CardNumber);

        public bool IsExpiryValid
        {
            get
            {
                if (ExpiryMonth < 1 || ExpiryMonth > 12)
                    return false;
                DateTime now = DateTime.Now;
                return ExpiryYear > now.Year || (ExpiryYear == now.Year && ExpiryMonth >= now.Month);
            }
        }

        public string LastFourDigitsOfCardNumber =>
            CardNumber != null && CardNumber.Length >= 4 ? CardNumber.Substring(CardNumber.Length - 4) : string.Empty;

        // Groups of 4 digits, or 4-6-5 for American Express.
        public string FormattedCardNumber
        {
            get
            {
                if (string.IsNullOrEmpty(CardNumber))
                    return CardNumber;
                int[] groups = CardType == CardType.Amex ? new[] { 4, 6, 5 } : Enumerable.Repeat(4, (CardNumber.Length + 3) / 4).ToArray();
                var parts = new System.Collections.Generic.List<string>();
                int index = 0;
                foreach (int size in groups)
                {
                    if (index >= CardNumber.Length)
                        break;
                    parts.Add(CardNumber.Substring(index, Math.Min(size, CardNumber.Length - index)));
                    index += size;
                }
                if (index < CardNumber.Length)
                    parts.Add(CardNumber.Substring(index));
                return string.Join(" ", parts);
            }
        }
    }

    // Java enum CardType.
    public sealed partial class CardType : Java.Lang.Object
    {
        private readonly string _displayName;
        private readonly int _numberLength;
        private readonly int _cvvLength;
        private readonly (string Low, string High)[] _ranges;

        private CardType(string displayName, int numberLength, int cvvLength, params (string, string)[] ranges)
        {
            _displayName = displayName;
            _numberLength = numberLength;
            _cvvLength = cvvLength;
            _ranges = ranges;
        }

        public static CardType Amex { get; } = new CardType("AmEx", 15, 4, ("34", "34"), ("37", "37"));
        public static CardType Dinersclub { get; } = new CardType("DinersClub", 14, 3, ("300", "305"), ("36", "36"), ("38", "39"));
        public static CardType Discover { get; } = new CardType("Discover", 16, 3, ("6011", "6011"), ("622126", "622925"), ("644", "649"), ("65", "65"));
        public static CardType Jcb { get; } = new CardType("JCB", 16, 3, ("3528", "3589"));
        public static CardType Mastercard { get; } = new CardType("MasterCard", 16, 3, ("51", "55"), ("2221", "2720"));
        public static CardType Visa { get; } = new CardType("Visa", 16, 3, ("4", "4"));
        public static CardType Unknown { get; } = new CardType("Unknown", -1, -1);
        public static CardType InsufficientDigits { get; } = new CardType("Insufficient Digits", -1, -1);

        private static readonly CardType[] Networks = { Amex, Dinersclub, Discover, Jcb, Mastercard, Visa };

        /// <summary>
        /// The language or locale argument is ignored here, so the fixed name is returned; card.io
        /// looks the name up in its localized strings for that language.
        /// </summary>
        public string GetDisplayName(string languageOrLocale) => _displayName;

        public int NumberLength() => _numberLength;

        public int CvvLength() => _cvvLength;

        // The one network whose ranges the leading digits can still fall in; Unknown when none
        // can, InsufficientDigits when more than one can (or there are no digits).
        public static CardType FromCardNumber(string number)
        {
            if (string.IsNullOrEmpty(number) || !number.All(char.IsDigit))
                return string.IsNullOrEmpty(number) ? InsufficientDigits : Unknown;
            CardType[] possible = Networks.Where(network => network._ranges.Any(range => Fits(number, range.Low, range.High))).ToArray();
            return possible.Length == 1 ? possible[0] : possible.Length == 0 ? Unknown : InsufficientDigits;
        }

        // Whether the number's first digits lie in [low, high], comparing only as many digits as
        // both have.
        private static bool Fits(string number, string low, string high)
        {
            int length = Math.Min(number.Length, low.Length);
            long prefix = long.Parse(number.Substring(0, length));
            return long.Parse(low.Substring(0, length)) <= prefix && prefix <= long.Parse(high.Substring(0, length));
        }
    }
}
