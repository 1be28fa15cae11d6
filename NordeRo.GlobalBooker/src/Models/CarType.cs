/*
 * Realm-persisted car type keyed by Identifier, with a short upper-case alias for display. The
 * image enum is stored through its int backing property, because Realm skips the [Ignored] enum
 * wrapper.
 */
using System;
using Realms;
using Newtonsoft.Json;

namespace NordeRo.GlobalBooker.Models
{
	[Realms.Preserve(AllMembers = true)]
	public class CarType : RealmObject, ICloneable
	{
		[PrimaryKey]
		public string Identifier { get; set; }
		public string Name { get; set; }
		public string NMsg { get; set; }
		public bool IsNominated { get; set; }
		public bool ShowOnMainScreen { get; set; }
        
		/// <summary>
		/// Kept out of JSON, so server data never fills the image; it exists only in the Realm
		/// copy.
		/// </summary>
		[JsonIgnore]
		public int CarTypeImageInt { get; set; }

		[Ignored]
		public CarTypeImage CarTypeImage
		{
			get
			{
				return (CarTypeImage)CarTypeImageInt;
			}
			set
			{
				this.CarTypeImageInt = (int)value;
			}
		}
        
		public int? Order { get; set; }

		public object Clone()
		{
			// IsNominated is not copied, so it is false in the copy.
			return new CarType
			{
				Identifier = this.Identifier?.Clone() as string,
				Name = this.Name?.Clone() as string,
				NMsg = this.NMsg?.Clone() as string,
				ShowOnMainScreen = this.ShowOnMainScreen,
				CarTypeImage = this.CarTypeImage,
				Order = this.Order
			};
		}

		/// <summary>
		/// Trimmed names of up to 10 characters are returned whole in upper case. Longer names keep
		/// their first two space-separated words, each cut to 10 characters: "Executive Sedan Plus"
		/// gives "EXECUTIVE SEDAN". A single long word is cut to 10: "Motorcycles" gives
		/// "MOTORCYCLE".
		/// </summary>
		public string Alias()
		{
			if (string.IsNullOrWhiteSpace(Name))
			{
				return "";
			}

			int max = 10;
			if (Name.Trim().Length <= max)
			{
				return Name.Trim().ToUpper();
			}
            
			string[] splitted = Name.Trim().Split(' ');
			if (splitted.Length > 1)
			{
				return
					((splitted[0].Length > max ? splitted[0].Substring(0, max) : splitted[0]) + " "
					 + (splitted[1].Length > max ? splitted[1].Substring(0, max) : splitted[1])).ToUpper();
			}
			return Name.Trim()?.Substring(0, max).ToUpper();
		}
	}
}
