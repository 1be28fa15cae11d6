/*
 * Turns coordinates, search text and place IDs into app Address objects by calling Google
 * Geocoding and Places endpoints through the API wrappers, and converts Android Geocoder addresses
 * into the same model. The public lookups are async void and report through a callback instead of
 * a return value. Reverse geocoding and place details deliver null on failure, while autocomplete
 * calls back only when it has predictions. Autocomplete and details share SessionToken, which
 * details clears once a result arrives. SetGeocodeClient must run before RetrievePlace, because
 * autocomplete centres its search on the stored bounds.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Android.Gms.Location.Places;
using Android.Gms.Maps.Model;
using Android.Locations;
using Android.OS;
using NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Maps.GeoCoding.Common;
using NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Maps.GeoCoding.Request;
using NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Places.AutoComplete.Request;
using NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Places.Details.Request;
using NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Places.Details.Request.Enums;
using NordeRo.GlobalBooker.Models;
using Address = NordeRo.GlobalBooker.Models.Address;
using Location = NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Common.Location;
using Status = NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Common.Enums.Status;

namespace NordeRo.GlobalBooker.Networking.GeocodeService.Google
{
   public class GoogleGeocodeAddressService : IGeocodeService
   {
   	public bool IsHome { get; set; }

   	/// <summary>
   	/// Sent with both autocomplete and details requests, and reset to empty after a details result
   	/// is parsed, so the next search begins with an empty token.
   	/// </summary>
   	public string SessionToken { get; set; } = string.Empty;

   	/// <summary>
   	/// Returns null for null input. Otherwise it copies Geocoder fields one to one and joins every
   	/// address line with ", ", so lines "1 High St" and "Town" give "1 High St, Town".
   	/// </summary>
   	private Address GetLocationFromGeoCoder(Android.Locations.Address address)
   	{
   		if (address == null)
   			return null;

   		var geoCoderAddress = new Address();

   		if (!string.IsNullOrWhiteSpace(address.FeatureName))
   			geoCoderAddress.Place = address.FeatureName;

   		geoCoderAddress.FullTextAddress = "";
   		// The bound is inclusive because MaxAddressLineIndex is an index. With no lines it is -1,
   		// the loop is skipped and the text stays "".
   		for (var i = 0; i <= address.MaxAddressLineIndex; i++)
   		{
   			if (geoCoderAddress.FullTextAddress.Length == 0)
   				geoCoderAddress.FullTextAddress = address.GetAddressLine(i);
   			else
   				geoCoderAddress.FullTextAddress = geoCoderAddress.FullTextAddress + ", " + address.GetAddressLine(i);
   		}

   		geoCoderAddress.Number = address.SubThoroughfare;

   		// Drops a feature name that is only the house number, so FeatureName "12" with
   		// SubThoroughfare "12" leaves Place empty. When both are null they also compare equal, and
   		// Place becomes empty.
   		if (string.CompareOrdinal(geoCoderAddress.Place, geoCoderAddress.Number) == 0)
   			geoCoderAddress.Place = string.Empty;

   		geoCoderAddress.StreetName = address.Thoroughfare;
   		geoCoderAddress.Locality1 = address.Locality;
   		geoCoderAddress.Locality2 = address.SubLocality;
   		geoCoderAddress.AdminLevel1 = address.AdminArea;
   		geoCoderAddress.AdminLevel2 = address.SubAdminArea;
   		geoCoderAddress.Country = address.CountryName;
   		geoCoderAddress.PostCode = address.PostalCode;
   		geoCoderAddress.GEOLocation = new GEOLocation { Latitude = address.Latitude, Longitude = address.Longitude };

   		return geoCoderAddress;
   	}


   	/// <summary>
   	/// Only the first result of the response is mapped. Every outcome ends in exactly one callback:
   	/// an address, or null for a non-Ok status, no results or an exception.
   	/// </summary>
   	public async void ReverseGeocode(GEOLocation location, Action<Address> callbackAction)
   	{
   		var locationReverseGeocodeRequest = new LocationGeocodeRequest
		{
			Key = GlobalBookerModel.Instance.RemoteSettings.PlacesLookupKey,
			Location = new Location(location.Latitude, location.Longitude)
		};

		try
		{
			var response = await API.GoogleMaps.LocationGeocode.QueryAsync(locationReverseGeocodeRequest);

			if (response.Status == Status.Ok && response.Results?.Count() > 0)
			{
				var result = response.Results?.ElementAt(0);
				// The coordinates are nullable because of the ?. chain, so a result without
				// geometry makes the cast throw. The catch below then reports null.
				var address = new Address { FullTextAddress = result.FormattedAddress, GEOLocation = new GEOLocation { Latitude = (double)result?.Geometry?.Location?.Latitude, Longitude = (double)result?.Geometry?.Location?.Longitude } };

				var premise = string.Empty;
				var postalTown = string.Empty;

				if (result.AddressComponents != null)
				{
					foreach (var addressComponent in result.AddressComponents)
					{
						// The first matching type in this chain decides the field, so a component
						// counts once. A later component of the same type overwrites an earlier
						// one. Admin level 1 takes ShortName, while the rest take LongName.
						if (addressComponent?.Types?.Contains(API.Entities.Common.Enums.AddressComponentType.Premise) == true)
							premise = addressComponent.LongName;
						else if (addressComponent?.Types?.Contains(API.Entities.Common.Enums.AddressComponentType.Subpremise) == true)
							address.Unit = addressComponent.LongName;
						else if (addressComponent?.Types?.Contains(API.Entities.Common.Enums.AddressComponentType.Street_Number) == true)
							address.Number = addressComponent.LongName;
						else if (addressComponent?.Types?.Contains(API.Entities.Common.Enums.AddressComponentType.Route) == true)
							address.StreetName = addressComponent.LongName;
						else if (addressComponent?.Types?.Contains(API.Entities.Common.Enums.AddressComponentType.Locality) == true)
							address.Locality1 = addressComponent.LongName;
						else if (addressComponent?.Types?.Contains(API.Entities.Common.Enums.AddressComponentType.Sublocality) == true)
							address.Locality2 = addressComponent.LongName;
						else if (addressComponent?.Types?.Contains(API.Entities.Common.Enums.AddressComponentType.Administrative_Area_Level_1) == true)
							address.AdminLevel1 = addressComponent.ShortName;
						else if (addressComponent?.Types?.Contains(API.Entities.Common.Enums.AddressComponentType.Administrative_Area_Level_2) == true)
							address.AdminLevel2 = addressComponent.LongName;
						else if (addressComponent?.Types?.Contains(API.Entities.Common.Enums.AddressComponentType.Country) == true)
							address.Country = addressComponent.LongName;
						else if (addressComponent?.Types?.Contains(API.Entities.Common.Enums.AddressComponentType.Postal_Code) == true)
							address.PostCode = addressComponent.LongName;
						else if (addressComponent?.Types?.Contains(API.Entities.Common.Enums.AddressComponentType.Postal_Town) == true)
							postalTown = addressComponent.LongName;
					}
				}

				// A postal town stands in for the locality only when no Locality component filled
				// it.
				if(!string.IsNullOrWhiteSpace(postalTown) && string.IsNullOrWhiteSpace(address.Locality1))
					address.Locality1 = postalTown;

				// Place has not been set earlier in this method, so any non-blank premise fills
				// it.
				if (!string.IsNullOrWhiteSpace(premise) && string.IsNullOrWhiteSpace(address.Place))
					address.Place = premise;

				callbackAction?.Invoke(address);
			}
			else
			{
				callbackAction?.Invoke(null);
			}
		}
   		catch (Exception)
   		{
   			callbackAction?.Invoke(null);
   		}
   	}

   	/// <summary>
   	/// Its centre anchors every autocomplete request.
   	/// </summary>
   	private LatLngBounds _bounds;
      public void SetGeocodeClient(GeoDataClient client, LatLngBounds bounds)
      {
         _bounds = bounds;
      }

      /// <summary>
      /// The request is built outside the try, so a missing _bounds throws before the query.
      /// Results are limited to within 500000 metres of the bounds centre because Strictbounds is
      /// set.
      /// </summary>
      public async void RetrievePlace(string searchText, LocationType locationType, Action<List<dynamic>> callbackAction)
	   {
		   var request = new PlacesAutoCompleteRequest
		{
			Key = GlobalBookerModel.Instance.RemoteSettings.PlacesLookupKey,
			Input = searchText,
			SessionToken = SessionToken,
			Strictbounds = true,
			Radius = 500000,
			Location = new Location { Latitude = _bounds.Center.Latitude, Longitude = _bounds.Center.Longitude }
		};
		  try
		  {
			  var response = await API.GooglePlaces.AutoComplete.QueryAsync(request);
			  // No predictions and caught exceptions both end without calling the callback, so
			  // callers get no null signal here.
			  if (response?.Predictions?.Count() > 0)
			  {
				  var results = new List<dynamic>();
				  foreach (var curPrediction in response?.Predictions)
				  {
					  // Callers read these ExpandoObject members by the names placeID, address,
					  // addressLine1 and addressLine2, so renaming one breaks consumers silently.
					  dynamic prediction = new ExpandoObject();
					  prediction.placeID = curPrediction.PlaceId?.Clone()?.ToString();
					  prediction.address = curPrediction.StructuredFormatting?.ToString();
					  prediction.addressLine1 = curPrediction.StructuredFormatting?.MainText?.Clone()?.ToString();
					  prediction.addressLine2 = curPrediction.StructuredFormatting?.SecondaryText?.Clone()?.ToString();

					  results.Add(prediction);
				  }

				  callbackAction?.Invoke(results);
			  }
		  }
		  catch (Exception ex)
		  {
				Console.WriteLine(ex);
		  }
	   }

      public async void RetrievePlaceDetail(string placeID, Action<Address> callbackAction)
	   {
		   //This must be basic
		   var request = new PlacesDetailsRequest
		   {
			   SessionToken = SessionToken,
			   Key = GlobalBookerModel.Instance.RemoteSettings.PlacesLookupKey,
			   PlaceId = placeID,
			   Fields = FieldTypes.Basic
		   };

		   // A failed query or an error response calls back with null, like the other lookups.
		   API.Entities.Places.Details.Response.PlacesDetailsResponse response = null;
		   // A thrown query leaves response null, which sends control to the final else and a null
		   // callback.
		   try { response = await API.GooglePlaces.Details.QueryAsync(request); }
		   catch (Exception ex) { Console.WriteLine(ex); }
		   // Parsing needs both a blank ErrorMessage and a non-null Result.
		   if (string.IsNullOrWhiteSpace(response?.ErrorMessage) && response?.Result != null)
		   {
			   try
			   {
				   // The token is cleared before parsing, so it resets even if the mapping below
				   // throws.
				   SessionToken = string.Empty;
				   var address = new Address();
				   address.FullTextAddress = response.Result.FormattedAddress;
				   var name = response.Result.Name;
				   var premise = string.Empty;

				   if (response?.Result?.AddressComponents != null)
				   {
					   // Unlike ReverseGeocode, every field here takes ShortName, and postal town
					   // is not read.
					   foreach (var addressComponent in response.Result.AddressComponents)
					   {
						   if (addressComponent?.Types?.Contains(API.Entities.Common.Enums.AddressComponentType.Premise) == true)
							   premise = addressComponent.ShortName;
						   else if (addressComponent?.Types?.Contains(API.Entities.Common.Enums.AddressComponentType.Subpremise) == true)
							   address.Unit = addressComponent.ShortName;
						   else if (addressComponent?.Types?.Contains(API.Entities.Common.Enums.AddressComponentType.Street_Number) == true)
							   address.Number = addressComponent.ShortName;
						   else if (addressComponent?.Types?.Contains(API.Entities.Common.Enums.AddressComponentType.Route) == true)
							   address.StreetName = addressComponent.ShortName;
						   else if (addressComponent?.Types?.Contains(API.Entities.Common.Enums.AddressComponentType.Locality) == true)
							   address.Locality1 = addressComponent.ShortName;
						   else if (addressComponent?.Types?.Contains(API.Entities.Common.Enums.AddressComponentType.Sublocality) == true)
							   address.Locality2 = addressComponent.ShortName;
						   else if (addressComponent?.Types?.Contains(API.Entities.Common.Enums.AddressComponentType.Administrative_Area_Level_1) == true)
							   address.AdminLevel1 = addressComponent.ShortName;
						   else if (addressComponent?.Types?.Contains(API.Entities.Common.Enums.AddressComponentType.Administrative_Area_Level_2) == true)
							   address.AdminLevel2 = addressComponent.ShortName;
						   else if (addressComponent?.Types?.Contains(API.Entities.Common.Enums.AddressComponentType.Country) == true)
							   address.Country = addressComponent.ShortName;
						   else if (addressComponent?.Types?.Contains(API.Entities.Common.Enums.AddressComponentType.Postal_Code) == true)
							   address.PostCode = addressComponent.ShortName;
					   }
				   }

				   // The place name is kept only when the formatted address does not already
				   // contain it. Name "City Museum" with address "1 Main St, Town" sets Place, but
				   // name "1 Main St" does not. A null FormattedAddress yields null, which is not
				   // false, so Place stays unset.
				   if (!string.IsNullOrWhiteSpace(name) && response?.Result.FormattedAddress?.Contains(name) == false)
					   address.Place = name;

				   // The premise is used only when the name was skipped or blank.
				   if (!string.IsNullOrWhiteSpace(premise) && string.IsNullOrWhiteSpace(address.Place))
					   address.Place = premise;

				   // Missing geometry makes the nullable cast throw, and the catch below reports
				   // null.
				   address.GEOLocation = new GEOLocation { Latitude = (double)response.Result?.Geometry?.Location?.Latitude, Longitude = (double)response.Result?.Geometry?.Location?.Longitude };

				   callbackAction?.Invoke(address);
			   }
			   catch (Exception ex)
			   {
				   Console.WriteLine(ex);
				   callbackAction?.Invoke(null);
			   }

		   }
		   else callbackAction?.Invoke(null);
	   }
   }
}
