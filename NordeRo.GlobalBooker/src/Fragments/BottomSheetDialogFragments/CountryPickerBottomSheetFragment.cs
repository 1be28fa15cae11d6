/*
 * Shows a bottom sheet with a wheel of country names, each prefixed by its flag emoji, and returns
 * a country name through the callback. The list is built from Locale.GetAvailableLocales,
 * deduplicated and sorted by display name. The wheel starts on the given country or, when none is
 * given, on the homeCountry resource string. Done returns the last entry the rider turned to,
 * minus its flag, or the starting country if the wheel never moved. Cancel returns the starting
 * country, and OnDestroyView releases the wheel and the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using Google.Android.Material.BottomSheet;
using Java.Util;
using NordeRo.GlobalBooker.Activities;
using NordeRo.GlobalBooker.Adapters;
using NordeRo.GlobalBooker.Managers;
using Xamarin.Essentials;
using DialogFragment = AndroidX.Fragment.App.DialogFragment;

namespace NordeRo.GlobalBooker.Fragments.BottomSheetDialogFragments
{
    internal class CountryPickerBottomSheetFragment : BottomSheetDialogFragment
    {
        /// <summary>
        /// Starting country; BindCountryPicker replaces a blank value with homeCountry, so Cancel
        /// then reports that default rather than the blank passed in.
        /// </summary>
        private string                  _selectedCountry;
        private string                  _currentSelection;
        private readonly Action<string> _callbackAction;
        private NumberPicker            _countryPicker;
        private List<string>            _countries = new List<string>();
        
        public CountryPickerBottomSheetFragment(string selectedCountry, Action<string> callbackAction)
        {
            _selectedCountry    = selectedCountry;
            _currentSelection   = _selectedCountry?.Clone() as string;
            _callbackAction     = callbackAction;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.CountryPickerBottomSheetFragment, container, false);

            var btnCancel = view.FindViewById<Button>(Resource.Id.btnCancel);
            btnCancel.Click += (sender, args) =>
            {
                _callbackAction?.Invoke(_selectedCountry);
                Dismiss();
            };

            var btnDone = view.FindViewById<Button>(Resource.Id.btnDone);
            btnDone.Click += (sender, args) =>
            {
                _callbackAction?.Invoke(_currentSelection);
                Dismiss();
            };

            _countryPicker = view.FindViewById<NumberPicker>(Resource.Id.countryPicker);
            _countryPicker.DescendantFocusability = DescendantFocusability.BlockDescendants;
            _countryPicker.ValueChanged += (sender, args) =>
            {
                // Entries have the form flag, space, name; the first space-separated token is the
                // flag, and replacing it with nothing leaves the name with its leading space, e.g.
                // flag + " France" becomes " France".
                var countryCodeSplit = _countries[args.NewVal].Split(' ');
                _currentSelection = _countries[args.NewVal]?.Replace(countryCodeSplit[0], "");
            };
            
            BindCountryPicker();
            
            return view;
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            
            // The displayed values are cleared and the range zeroed before the references are
            // dropped; a recreated view rebuilds both in BindCountryPicker.
            _countryPicker.SetDisplayedValues(null);
            _countryPicker.MinValue = 0;
            _countryPicker.MaxValue = 0;
            _countryPicker = null;
            _countries.Clear();
            _countries     = null;
        }

        private void BindCountryPicker()
        {
            _countries = GetAvailableCountriesWithFlags();
            if (string.IsNullOrWhiteSpace(_selectedCountry))
            {
                _selectedCountry    = Application.Context.Resources.GetString(Resource.String.homeCountry);
                _currentSelection   = _selectedCountry?.Clone() as string;
            }

            BindNumberPicker(_countries.ToArray());

            if (!string.IsNullOrWhiteSpace(_selectedCountry))
            {
                // A case-insensitive match on the name part first, then a substring match; with no
                // match the wheel stays at 0.
                var selected = _selectedCountry.Trim();
                var index = _countries.FindIndex(c => string.Equals(c.Substring(c.IndexOf(' ') + 1), selected, StringComparison.OrdinalIgnoreCase));
                if (index < 0)
                    index = _countries.FindIndex(c => c.ToLower().Contains(_selectedCountry.ToLower()));
                _countryPicker.Value = index >= 0 ? index : 0;
            }
        }
        
        private void BindNumberPicker(string[] items)
        {
            if (!items.Any()) return;
            
            _countryPicker.SetDisplayedValues(items);
            _countryPicker.MinValue         = 0;
            _countryPicker.MaxValue         = items.Length - 1;
            _countryPicker.WrapSelectorWheel = false;
        }
        
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var dialog = base.OnCreateDialog(savedInstanceState);

            // This sheet closes on back press or an outside tap, and that path calls no callback.
            dialog.SetCancelable(true);
            dialog.SetCanceledOnTouchOutside(true);
            return dialog;
        }

        private List<string> GetAvailableCountriesWithFlags()
        {
            var locales = Locale.GetAvailableLocales();
            var countries = new Dictionary<string, string>();
            foreach (var l in locales)
            {
                var country = l.DisplayCountry;
                var flag = LocaleToFlagImage(l);
                // Locales without a country have an empty display name and are skipped; for a name
                // seen twice, the flag of the first locale wins.
                if (country.Length > 0 && !countries.ContainsKey(country))
                {
                    countries.Add(country, flag);
                }
            }
            var orderedCountries = countries.OrderBy(pair => pair.Key);
            // Joins flag, space and name, e.g. the pair (flag, "Japan") becomes flag + " Japan"; a
            // null flag from a country-less code leaves just " Japan".
            return orderedCountries.Select(pair => pair.Value + " " + pair.Key).ToList();
        }

        private string LocaleToFlagImage(Locale locale)
        {
            var countryCode = locale.Country;
            if (string.IsNullOrWhiteSpace(countryCode))
                return null;
        
            // Each uppercase ASCII letter is shifted from 'A' (0x41) onto the Unicode regional
            // indicator letters starting at 0x1F1E6, and a pair of them renders as a flag: for
            // "JP", 'J' (0x4A) becomes 0x1F1EF and 'P' (0x50) becomes 0x1F1F5.
            var firstChar   = Java.Lang.Character.CodePointAt(countryCode,0) - 0x41 + 0X1F1E6;
            var secondChar  = Java.Lang.Character.CodePointAt(countryCode,1) - 0x41 + 0X1F1E6;

            // Each code point lies above 0xFFFF, so ConvertFromUtf32 yields a surrogate pair and
            // the result is four UTF-16 chars.
            return char.ConvertFromUtf32(firstChar) + char.ConvertFromUtf32(secondChar);
        }
    }
}
