/*
 * Stores a latitude and longitude pair that Realm persists, and only the two coordinates are opted
 * into JSON, so ParentHash is never serialized. The value -180 in both coordinates marks an unset
 * location. New instances and a null LatLng both get it, and IsValidLocation treats any other pair
 * as set.
 */
using System;
using AG=Android.Gms;

namespace NordeRo.GlobalBooker.Models
{
	[Realms.Preserve(AllMembers = true)]
	[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
	public class GEOLocation : Realms.RealmObject, global::System.ICloneable
	{
		[Realms.Preserve]
		public int ParentHash { get; set; }
		[Newtonsoft.Json.JsonProperty]
		[Realms.Preserve]
		public double Latitude { get; set; }
		[Newtonsoft.Json.JsonProperty]
		[Realms.Preserve]
		public double Longitude { get; set; }

		[Realms.Preserve]
		public GEOLocation()
		{
			Latitude = -180d;
			Longitude = -180d;
		}

		public GEOLocation(AG.Maps.Model.LatLng latLng)
		{
			if (latLng == null)
			{
				Latitude = -180d;
				Longitude = -180d;
				return;
			}

			Latitude = latLng.Latitude;
			Longitude = latLng.Longitude;
		}
		public object Clone()
		{
			return new GEOLocation
			{
				Latitude = Latitude,
				Longitude = Longitude
			};
		}
		/// <summary>
		/// True when either coordinate differs from -180, so (-180, 10) counts as valid and only
		/// (-180, -180) does not.
		/// </summary>
		public bool IsValidLocation() => Math.Abs(Latitude - (-180d)) > 0 || Math.Abs(Longitude - (-180d)) > 0;
	}
}
