/*
 * Two holders of data-stamped lists from server responses: contacts, and favourite locations split
 * into a home set and a roaming set. Each constructor and Update takes the stamp and the data only
 * when the response reports InSyncCode.No. Any other code leaves the current values untouched,
 * which for the constructors means they stay null. Favorites merges the two favourite sets into
 * one list.
 */
using System.Collections.Generic;
using System.Linq;
using NordeRo.GlobalBooker.ResponseData;

namespace NordeRo.GlobalBooker.Models
{
    public class TrackLorlaZaContacts
    {
        public string DataStamp { get; set; }
        public List<TrackLorlaZaData> Contacts { get; set; }

        public TrackLorlaZaContacts()
        {
        }

        /// <summary>
        /// The list is taken by reference, so later changes to the response's list show up here.
        /// </summary>
        public TrackLorlaZaContacts(DataStampedResponse<List<TrackLorlaZaData>> contacts)
        {
            if (contacts.InSync == DataStampedResponse<List<TrackLorlaZaData>>.InSyncCode.No)
            {
                DataStamp = contacts.DataStamp?.Clone() as string;
                Contacts = contacts?.Data;
            }
        }

        /// <summary>
        /// Same rule as the constructor: an in-sync response is a no-op, so callers can pass every
        /// response through here.
        /// </summary>
        public void Update(DataStampedResponse<List<TrackLorlaZaData>> contacts)
        {
            if (contacts.InSync == DataStampedResponse<List<TrackLorlaZaData>>.InSyncCode.No)
            {
                DataStamp = contacts.DataStamp?.Clone() as string;
                Contacts = contacts?.Data;
            }
        }
    }

    /// <summary>
    /// Home and roaming favourites, each with its own data stamp.
    /// </summary>
    public class FavoriteLocations
    {
        public string HomeFavoriteDataStamp { get; set; }
        public List<FavoriteLocation> HomeFavorites { get; set; }
        public string RoamingFavoriteDataStamp { get; set; }
        public List<FavoriteLocation> RoamingFavorites { get; set; }

        /// <summary>
        /// Union removes duplicates by FavoriteLocation.Equals, so a roaming entry with the same
        /// Identifier and Name as a home one is dropped; a null HomeFavorites counts as empty while
        /// RoamingFavorites is set.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public List<FavoriteLocation> Favorites =>
            RoamingFavorites != null ? (HomeFavorites ?? new List<FavoriteLocation>()).Union(RoamingFavorites).ToList() : HomeFavorites;

        public FavoriteLocations()
        {
        }

        /// <summary>
        /// isHome picks which stamp and list pair is filled; the other pair stays null.
        /// </summary>
        public FavoriteLocations(DataStampedResponse<List<FavoriteLocation>> favorites, bool isHome)
        {
            if (favorites.InSync == DataStampedResponse<List<FavoriteLocation>>.InSyncCode.No)
            {
                if (isHome)
                {
                    HomeFavoriteDataStamp = favorites.DataStamp?.Clone() as string;
                    HomeFavorites = favorites?.Data;
                }
                else
                {
                    RoamingFavoriteDataStamp = favorites.DataStamp?.Clone() as string;
                    RoamingFavorites = favorites?.Data;
                }
            }
        }

        /// <summary>
        /// Only the pair chosen by isHome is replaced, so home and roaming sets refresh
        /// independently and keep their own stamps.
        /// </summary>
        public void Update(DataStampedResponse<List<FavoriteLocation>> favorites, bool isHome)
        {
            if (favorites.InSync == DataStampedResponse<List<FavoriteLocation>>.InSyncCode.No)
            {
                if (isHome)
                {
                    HomeFavoriteDataStamp = favorites.DataStamp?.Clone() as string;
                    HomeFavorites = favorites?.Data;
                }
                else
                {
                    RoamingFavoriteDataStamp = favorites.DataStamp?.Clone() as string;
                    RoamingFavorites = favorites?.Data;
                }
            }
        }
    }
}
