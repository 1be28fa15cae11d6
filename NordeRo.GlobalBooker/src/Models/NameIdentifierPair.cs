using Realms;
using System;

namespace NordeRo.GlobalBooker.Models
{
    [Preserve(AllMembers = true, Conditional = false)]
    public class NameIdentifierPair : RealmObject, ICloneable
    {
        #region Public Properties

        [Preserve]
        public string Identifier { get; set; }

        [Preserve]
        public string Name { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// If this object is managed by a Realm, the caller must already be inside a write
        /// transaction.
        /// </summary>
        public void Update(NameIdentifierPair nameIdentifierPair)
        {
            // A null source leaves the current values untouched.
            if (nameIdentifierPair == null)
                return;

            // Each string is copied, and a null source value stays null.
            Identifier = nameIdentifierPair.Identifier?.Clone() as string;
            Name = nameIdentifierPair.Name?.Clone() as string;
        }
        /// <summary>
        /// Returns a new pair that is not attached to any Realm, so it can be changed without a
        /// write transaction.
        /// </summary>
        public object Clone()
        {
            return new NameIdentifierPair
            {
                Identifier = Identifier?.Clone() as string,
                Name = Name?.Clone() as string,
            };
        }

        #endregion

        #region Declarations and Constructors

        [Preserve]
        public NameIdentifierPair()
        { }
        #endregion
    }
}
