/*
 * Stores a latitude and longitude pair as two doubles in a Realm database.
 */
using Realms;
namespace NordeRo.GlobalBooker.Models
{
	public class GeoLocationCoordinate : RealmObject
	{
		[Preserve]
		public double Latitude { get; set; }

		[Preserve]
		public double Longitue { get; set; }

		/// <summary>
		/// Realm builds instances through this parameterless constructor.
		/// </summary>
		[Preserve]
		public GeoLocationCoordinate()
		{
		}
	}
}
