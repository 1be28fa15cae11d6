/*
 * Phone contact with normalised forms of its number, so numbers written in different formats can
 * be matched; Clone copies the identity fields and leaves IsSelected false.
 */
using System;
using System.Text.RegularExpressions;

namespace NordeRo.GlobalBooker.Models
{
	public class Contact : ICloneable
	{
		public string Name { get; set; }
		public string Identifier { get; set; }
		public string Company { get; set; }
		public string PhoneNumber { get; set; }
		/// <summary>
		/// Drops every non-digit and keeps a leading plus, e.g. "+61 (4) 1234-5678" gives
		/// "+61412345678"; blank or digit-free input gives an empty string.
		/// </summary>
		public string MatchingPhoneNumber
		{
			get
			{
				if (string.IsNullOrWhiteSpace(PhoneNumber)) return string.Empty;
				bool hasPlus = this.PhoneNumber.StartsWith("+");
				string resultString = Regex.Replace(PhoneNumber, "[^0-9]", "");
				if (string.IsNullOrWhiteSpace(resultString)) return "";
				return hasPlus ? "+" + resultString : resultString;
			}
		}

		/// <summary>
		/// Last nine characters of the normalised number, so "+61412345678" and "0412345678" both
		/// give "412345678"; shorter numbers give an empty string.
		/// </summary>
		public string MatchingPhoneNumberEx
		{
			get
			{
				if (MatchingPhoneNumber?.Length >= 9) return MatchingPhoneNumber.Substring(Math.Max(MatchingPhoneNumber.Length - 9, 0));
				else return "";
			}
		}

		public bool IsSelected { get; set; }
        
		public object Clone()
		{
			return new Contact
			{
				Name = this.Name?.Clone() as string,
				Identifier = this.Identifier?.Clone() as string,
				PhoneNumber = this.PhoneNumber?.Clone() as string,
				Company = this.Company?.Clone() as string
			};
		}
	}
}
