// Stand-in for Android.Text.InputTypes (Mono.Android): the input type flags of a text field.
using System;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        ClassPhone = 3,
        ClassDatetime = 4,
        NumberFlagSigned = 4096,
        NumberFlagDecimal = 8192,
        NumberVariationNormal = 0,
        NumberVariationPassword = 16,
        TextVariationEmailAddress = 32,
        TextVariationPassword = 128,
        TextVariationVisiblePassword = 144,
        TextFlagCapWords = 8192,
        TextFlagCapSentences = 16384,
        TextFlagNoSuggestions = 524288,
        TextFlagMultiLine = 131072
    }
}
