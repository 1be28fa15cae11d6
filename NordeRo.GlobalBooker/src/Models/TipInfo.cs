namespace NordeRo.GlobalBooker.Models
{
    using System;

    /// <summary>
    /// Plain object, not stored in Realm. Equality looks only at TipType and Amount, so two tips
    /// with different Identifier or Name compare equal.
    /// </summary>
    public class TipInfo : ICloneable, IEquatable<TipInfo>
        {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public string Identifier { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the amount.
        /// </summary>
        /// <value>The amount.</value>
        public int Amount { get; set; }

        /// <summary>
        /// Gets or sets the type of the tip.
        /// </summary>
        /// <value>The type of the tip.</value>
        public TipType TipType { get; set; }

        /// <summary>
        /// Creates a copy of this TipInfo.
        /// </summary>
        public object Clone()
            {
            // The strings are copied with Clone, and the value fields are copied directly.
            TipInfo tipInfo = new TipInfo();

            tipInfo.Identifier = Identifier?.Clone() as string;
            tipInfo.Name = Name?.Clone() as string;
            tipInfo.Amount = Amount;
            tipInfo.TipType = TipType;

            return tipInfo;
            }

        /// <summary>
        /// Overwrites every field from the given tip. A null argument does nothing, leaving this
        /// tip unchanged.
        /// </summary>
        public void Update(TipInfo tipInfo)
            {
            if (tipInfo == null)
                return;

            Identifier = tipInfo.Identifier?.Clone() as string;
            Name = tipInfo.Name?.Clone() as string;
            Amount = tipInfo.Amount;
            TipType = tipInfo.TipType;
            }

        /// <summary>
        /// Null is never equal. The same instance is always equal. Otherwise two tips are equal
        /// when TipType and Amount match, for example two 10-unit tips of the same type.
        /// </summary>
        public bool Equals(TipInfo other)
            {
            return 
                   !ReferenceEquals(other, null) 
                && 
                   (ReferenceEquals(other, this) || ((other.TipType == TipType) && (other.Amount == Amount)));
            }
        }
    }
