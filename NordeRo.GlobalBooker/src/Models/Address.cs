/*
 * Holds one address as separate parts and builds display text from them. AddressLine1 shows the
 * place name, otherwise the street address, otherwise Locality1, and AddressLine2 adds the
 * remaining detail. HomeScreenAddress, InfoWindowAddress and HistoryAddress join those two lines
 * with different separators. PlaceIDEx turns the parts into one key string. Clone and Update copy
 * the stored parts, GEOLocation and DataFields between instances, but not Landmark. Members marked
 * Ignored are not stored by Realm, and members marked JsonIgnore are left out of Json.NET output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Realms;

namespace NordeRo.GlobalBooker.Models
{
	[Preserve(AllMembers = true)]
	public class Address : RealmObject, ICloneable
	{
		/// <summary>
		/// DataFields is kept only in memory, so it is lost when the object is read back from
		/// Realm.
		/// </summary>
		[Ignored]
		public IList<DataField> DataFields { get; set; }

		public string HouseName { get; set; }

		public string Number { get; set; }

		public string Unit { get; set; }

		public string Place { get; set; }

		public string StreetName { get; set; }

		public string Locality2 { get; set; }

		public string Locality1 { get; set; }

		public string AdminLevel2 { get; set; }

		public string AdminLevel1 { get; set; }

		public string Country { get; set; }

		public string PostCode { get; set; }

		public string FullTextAddress { get; set; }

		public GEOLocation GEOLocation { get; set; }

		public bool IsAirport { get; set; }

		/// <summary>Landmark of the service area the address lies in (ServiceDetails.Landmark).</summary>
		[Ignored]
		public string Landmark { get; set; }

		[Ignored]
		[JsonIgnore]
		public string AddressLine1
		{
			get
			{
				// StreetAddress is never null and comes out as " " when all of its parts are
				// empty, so the whitespace test sends that case on to Locality1.
				if (!string.IsNullOrWhiteSpace(Place)) return Place;
				var streetAddress = StreetAddress;
				return string.IsNullOrWhiteSpace(streetAddress) ? Locality1 : streetAddress;
			}
		}

		[Ignored]
		[JsonIgnore]
		public string AddressLine2
		{
			get
			{
				string text;
				// When Place is set, line 2 is the full text with the place name removed, so line
				// 1 and line 2 do not repeat it; a null FullTextAddress leaves line 2 null.
				if (!string.IsNullOrWhiteSpace(Place))
					text = !(FullTextAddress?.Contains(Place) ?? false) ? FullTextAddress : FullTextAddress.Replace(Place, "");
				else
				{
					var streetAddress = StreetAddress;
					text = string.IsNullOrWhiteSpace(streetAddress)
						? (string.IsNullOrWhiteSpace(AdminLevel1) ? AdminLevel2 : AdminLevel1)
						: (string.IsNullOrWhiteSpace(AdminLevel1) ? Locality1 + " " + AdminLevel2 : Locality1 + " " + AdminLevel1);
				}

				// Removes a leading comma left over from the place removal. For example "Town
				// Hall, Main Rd" minus "Town Hall" gives ", Main Rd", which becomes "Main Rd".
				// Math.Min keeps Substring in range when the text is only ",".
				if (text?.Trim().StartsWith(",") ?? false)
					text = text.Substring(Math.Min(text.IndexOf(',') + 1, text.Length)).Trim();

				return text;
			}
		}

		[Ignored]
		[JsonIgnore]
		public string HomeScreenAddress =>
			!string.IsNullOrWhiteSpace(AddressLine1) && !string.IsNullOrWhiteSpace(AddressLine2)
				? AddressLine1 + "\n" + AddressLine2
				: AddressLine1 + AddressLine2;

		[Ignored]
		[JsonIgnore]
		public string InfoWindowAddress =>
			!string.IsNullOrWhiteSpace(AddressLine1) && !string.IsNullOrWhiteSpace(AddressLine2)
				? AddressLine1 + ", " + AddressLine2
				: AddressLine1 + AddressLine2;

		[Ignored]
		[JsonIgnore]
		public string HistoryAddress => AddressLine1 + " " + AddressLine2;

		[Ignored]
		[JsonIgnore]
		public string StreetAddress
		{
			// For example HouseName "Rose Cottage", Unit "3", Number "12" and StreetName "High St"
			// give "Rose Cottage, 3/12 High St".
			get => !string.IsNullOrWhiteSpace(HouseName)
				? (!string.IsNullOrWhiteSpace(Unit)
					? (HouseName + ", " + Unit + "/" + Number + " " + StreetName)
					: (HouseName + ", " + Number + " " + StreetName))
				: (!string.IsNullOrWhiteSpace(Unit)
					? (Unit + "/" + Number + " " + StreetName)
					: (Number + " " + StreetName));
		}
		[Ignored]
		[JsonIgnore]
		public string PlaceIDEx
		{
			get 
			{
				// Joins twelve parts with exactly eleven underscores and puts "" for any blank
				// part. For example, only Place "Airport" gives "Airport" followed by eleven
				// underscores.
				return (string.IsNullOrWhiteSpace(this.Place) ? "" : this.Place) + "_" + (string.IsNullOrWhiteSpace(this.Unit) ? "" : this.Unit) + "_" + (string.IsNullOrWhiteSpace(this.Number) ? "" : this.Number) + "_" + (string.IsNullOrWhiteSpace(this.StreetName) ? "" : this.StreetName) + "_" + (string.IsNullOrWhiteSpace(this.PostCode) ? "" : this.PostCode) + "_" + (string.IsNullOrWhiteSpace(this.HouseName) ? "" : this.HouseName) + "_" + (string.IsNullOrWhiteSpace(this.Locality1) ? "" : this.Locality1) + "_" + (string.IsNullOrWhiteSpace(this.Locality2) ? "" : this.Locality2) + "_" + (string.IsNullOrWhiteSpace(this.AdminLevel1) ? "" : this.AdminLevel1) + "_" + (string.IsNullOrWhiteSpace(this.AdminLevel2) ? "" : this.AdminLevel2) + "_" + (string.IsNullOrWhiteSpace(this.Country) ? "" : this.Country) + "_" + (string.IsNullOrWhiteSpace(this.FullTextAddress) ? "" : this.FullTextAddress);
			}
		}

		public object Clone()
		{
			// The copy is a new object that is not yet stored in any realm. A null DataField entry
			// stays null in the copied list.
			return new Address
			{
				HouseName = (HouseName?.Clone() as string),
				Number = (Number?.Clone() as string),
				Unit = (Unit?.Clone() as string),
				Place = (Place?.Clone() as string),
				StreetName = (StreetName?.Clone() as string),
				Locality2 = (Locality2?.Clone() as string),
				Locality1 = (Locality1?.Clone() as string),
				AdminLevel2 = (AdminLevel2?.Clone() as string),
				AdminLevel1 = (AdminLevel1?.Clone() as string),
				Country = (Country?.Clone() as string),
				PostCode = (PostCode?.Clone() as string),
				FullTextAddress = (FullTextAddress?.Clone() as string),
				GEOLocation = (GEOLocation?.Clone() as GEOLocation),
				IsAirport = IsAirport,
				DataFields = DataFields?.Select(dataField => dataField?.Clone() as DataField).ToList()
			};
		}

		public void Update(Address address)
		{
			// A null source leaves this address unchanged. Otherwise every stored part is
			// overwritten, blanks included, and DataFields is replaced by a new list.
			if (address == null) return;
			HouseName = (address.HouseName?.Clone() as string);
			Number = (address.Number?.Clone() as string);
			Unit = (address.Unit?.Clone() as string);
			Place = (address.Place?.Clone() as string);
			StreetName = (address.StreetName?.Clone() as string);
			Locality2 = (address.Locality2?.Clone() as string);
			Locality1 = (address.Locality1?.Clone() as string);
			AdminLevel2 = (address.AdminLevel2?.Clone() as string);
			AdminLevel1 = (address.AdminLevel1?.Clone() as string);
			Country = (address.Country?.Clone() as string);
			PostCode = (address.PostCode?.Clone() as string);
			FullTextAddress = (address.FullTextAddress?.Clone() as string);
			GEOLocation = (address.GEOLocation?.Clone() as GEOLocation);
			IsAirport = address.IsAirport;
			DataFields = address.DataFields?.Select(dataField => dataField?.Clone() as DataField).ToList();
		}
	}
}
