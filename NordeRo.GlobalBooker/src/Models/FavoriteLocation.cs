/*
 * Saved place serialized through Newtonsoft in opt-in mode, so only JsonProperty members reach
 * JSON. Clone and Update copy the identifying fields and the address, with the address deep-copied
 * through its own Clone. Equality is decided by Identifier and Name together.
 */
using Newtonsoft.Json;
using System;

namespace NordeRo.GlobalBooker.Models
{
    [JsonObject(MemberSerialization.OptIn)]
    public class FavoriteLocation : ICloneable, IEquatable<FavoriteLocation>
    {
        [JsonProperty] public bool IsHome { get; set; }
        [JsonProperty] public string Identifier { get; set; }
        [JsonProperty] public string Name { get; set; }
        [JsonProperty] public Address Address { get; set; }
        [JsonProperty] public int? PlaceID { get; set; }

        public object Clone()
        {
            return new FavoriteLocation
            {
                Identifier = Identifier?.Clone() as string,
                Name = Name?.Clone() as string,
                Address = Address?.Clone() as Address,
                PlaceID = PlaceID
            };
        }

        public void Update(FavoriteLocation favoriteLocation)
        {
            // A null source leaves every field unchanged rather than clearing them.
            if (favoriteLocation == null)
                return;
            Identifier = favoriteLocation.Identifier?.Clone() as string;
            Name = favoriteLocation.Name?.Clone() as string;
            Address = favoriteLocation.Address?.Clone() as Address;
            PlaceID = favoriteLocation.PlaceID;
        }

        public bool Equals(FavoriteLocation other)
        {
            // Ordinal comparison where two nulls count as equal, so two entries with a null
            // Identifier and the same Name match.
            return string.Equals(Identifier, other.Identifier) && string.Equals(Name, other.Name);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Exact type check, so an instance of a derived type never equals a base
            // FavoriteLocation.
            if (obj.GetType() != GetType()) return false;
            return Equals((FavoriteLocation)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines the fields by multiplying by 397 and XOR-ing, unchecked so overflow
                // wraps; null fields contribute 0, so all three null gives 0.
                var hashCode = (Identifier != null ? Identifier.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Name != null ? Name.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Address != null ? Address.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
