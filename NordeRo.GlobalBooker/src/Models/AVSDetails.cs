/*
 * Serializable address record; each part is held as its own plain string, with no validation or
 * behaviour.
 */
using System;

namespace NordeRo.GlobalBooker.Models
{
	[Serializable]
	public class AVSDetails
	{
		public string Unit { get; set; }
		public string Number { get; set; }
		public string Street { get; set; }
		public string AddressLine1 { get; set; }
		public string AddressLine2 { get; set; }
		public string Suburb { get; set; }
		public string State { get; set; }
		public string PostCode { get; set; }
		public string Country { get; set; }
	}
}
