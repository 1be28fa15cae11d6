using Realms;
using Newtonsoft.Json;
using Realms.Weaving;
using System;

// ReSharper disable once CheckNamespace

namespace NordeRo.GlobalBooker.Models
{
    [JsonObject(MemberSerialization.OptIn)]
    [Preserve (AllMembers = true)]
    [Woven(typeof(BookingIdentifier.RealmHelper))]
    // ReSharper disable once CheckNamespace
    public class BookingIdentifier : RealmObject, ICloneable, IEquatable<BookingIdentifier>
    {
        private string _identifier;

        private bool _isRoaming;

        private string _systemID;

        private string _uRLIdentifier;

        private string _userBookingReference;

        /// <summary>
        /// Used by both. The string identifier that is used across all from web service to column primary key.
        /// </summary>
        /// <remarks>See also the IDispatchIdentifier Identifier. Since the web api call requires both there is are 2 different implementations. This here is the main.</remarks>
        [JsonProperty]
        [Preserve]
        [WovenProperty]
        // ReSharper disable once InconsistentNaming
        public string Identifier { get { return IsManaged ? GetStringValue("Identifier") : _identifier; } set { if (!IsManaged) { _identifier = value; RaisePropertyChanged("Identifier"); } else SetStringValue("Identifier", value); } }
        [JsonProperty]
        [Preserve]
        [WovenProperty]
         public bool IsRoaming { get { return IsManaged ? GetBooleanValue("IsRoaming") : _isRoaming; } set { if (!IsManaged) { _isRoaming = value; RaisePropertyChanged("IsRoaming"); } else SetBooleanValue("IsRoaming", value); } }


        /// <summary>
        /// Used by home only. The dispatch system id.
        /// </summary>
        /// <value>The system identifier.</value>
        [JsonProperty]
        [Preserve]
        [WovenProperty]
        // ReSharper disable once InconsistentNaming
        // ReSharper disable once MemberCanBePrivate.Global
        public string SystemID { get { return IsManaged ? GetStringValue("SystemID") : _systemID; } set { if (!IsManaged) { _systemID = value; RaisePropertyChanged("SystemID"); } else SetStringValue("SystemID", value); } }
        /// <summary>
        /// Used by home only. The url ready booking identifier.
        /// </summary>
        /// <value>The URL identifier.</value>
        ///  <remarks>Use this when creating a call to the dispatch system.</remarks> 
        [JsonProperty]
        [Preserve]
        [WovenProperty]
        // ReSharper disable once InconsistentNaming
        // ReSharper disable once MemberCanBePrivate.Global
        public string URLIdentifier { get { return IsManaged ? GetStringValue("URLIdentifier") : _uRLIdentifier; } set { if (!IsManaged) { _uRLIdentifier = value; RaisePropertyChanged("URLIdentifier"); } else SetStringValue("URLIdentifier", value); } }
                  
        /// <summary>
        /// Used by home only. THe public visible booking reference.
        /// </summary>
        /// <value>The user booking reference.</value>
        [JsonProperty]
        [Preserve]
        [WovenProperty]
        // ReSharper disable once InconsistentNaming
        public string UserBookingReference { get { return IsManaged ? GetStringValue("UserBookingReference") : _userBookingReference; } set { if (!IsManaged) { _userBookingReference = value; RaisePropertyChanged("UserBookingReference"); } else SetStringValue("UserBookingReference", value); } }

        [Preserve]
        public BookingIdentifier()
        {
        }

        /// <summary>
        /// Produces an unmanaged copy that can be kept in memory or attached to another object
        /// after its source realm object is gone.
        /// </summary>
        public object Clone()
        {
            var clone = new BookingIdentifier();
            clone.Identifier = Identifier?.Clone() as string;
            clone.IsRoaming = IsRoaming; 
            clone.SystemID = SystemID?.Clone() as string;
            clone.URLIdentifier = URLIdentifier?.Clone() as string;
            clone.UserBookingReference = UserBookingReference?.Clone() as string;
            return clone;
        }

		/// <summary>
		/// A null source leaves every field unchanged; otherwise all five fields are overwritten,
		/// including those set to null in the source.
		/// </summary>
		public void Update(BookingIdentifier bookingIdentifier)
		{
		    if (bookingIdentifier == null)
				return;

		    Identifier = bookingIdentifier.Identifier?.Clone() as string;
			IsRoaming = bookingIdentifier.IsRoaming; 
		    SystemID = bookingIdentifier.SystemID?.Clone() as string;
		    URLIdentifier = bookingIdentifier.URLIdentifier?.Clone() as string;
		    UserBookingReference = bookingIdentifier.UserBookingReference?.Clone() as string;
		}

        /// <summary>
        /// Only the identifier string, compared ordinally, and the roaming flag decide equality;
        /// SystemID, URLIdentifier and UserBookingReference are ignored. GetHashCode is not
        /// overridden to match.
        /// </summary>
        public bool Equals(BookingIdentifier other)
        {
			return (other != null && string.CompareOrdinal(Identifier, other.Identifier) == 0  && IsRoaming == other.IsRoaming);
        }
        private class RealmHelper : IRealmObjectHelper
        {
            public RealmObject CreateInstance() => new BookingIdentifier();

            [Preserve]
            public void CopyToRealm(RealmObject instance, bool update, bool skipDefaults)
            {
                var obj = (BookingIdentifier)instance;
                
                // When skipDefaults is set, null strings and a false roaming flag are skipped, so
                // the stored value is left at the column default rather than written explicitly.
                if (!skipDefaults || obj._identifier != null) obj.Identifier = obj._identifier;
                if (!skipDefaults || obj._isRoaming) obj.IsRoaming = obj._isRoaming;
                if (!skipDefaults || obj._systemID != null) obj.SystemID = obj._systemID;
                if (!skipDefaults || obj._uRLIdentifier != null) obj.URLIdentifier = obj._uRLIdentifier;
                if (!skipDefaults || obj._userBookingReference != null) obj.UserBookingReference = obj._userBookingReference;
                

            }

            [Preserve]
            public bool TryGetPrimaryKeyValue(RealmObject instance, out object value)
            {
                // This type has no primary key, so every stored identifier is a separate row even
                // when identifier and roaming flag repeat.
                value = null;
                return false;
            }

            [Preserve]
            public RealmHelper()
            {
            }
        }
    }
}
