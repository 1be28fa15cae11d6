using System;
using Realms;
using Newtonsoft.Json;

namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// Customer app setting
    /// </summary>
    [Preserve(AllMembers = true)]
    public class CustomerSettings : RealmObject, ICloneable
    {
        /// <summary>
        /// Gets or sets the email on approach.
        /// </summary>
        /// <value>The email on approach.</value>
        [Preserve]
        public bool EmailOnApproach { get; set; }

        /// <summary>
        /// Gets or sets the SMS on approach.
        /// </summary>
        /// <value>The SMS on approach.</value>
        [Preserve]
        public bool SMSOnApproach { get; set; }

        /// <summary>
        /// Gets or sets the sound on accept.
        /// </summary>
        /// <value>The sound on accept.</value>
		[Preserve]
        public bool SoundOnAccept { get; set; }

        /// <summary>
        /// Gets or sets the sound on approach.
        /// </summary>
        /// <value>The sound on approach.</value>
        [Preserve]
        public bool SoundOnApproach { get; set; }

        /// <summary>
        /// Copies the four alert flags into a new object that is not attached to any Realm, so the
        /// copy can be edited or passed around without an open write transaction.
        /// </summary>
        public object Clone()
        {
            // A newly constructed RealmObject stays unmanaged until it is added to a Realm, so
            // changing this copy never writes to the database.
            return new CustomerSettings
            {
                EmailOnApproach = this.EmailOnApproach,
                SMSOnApproach = this.SMSOnApproach,
                SoundOnAccept = this.SoundOnAccept,
                SoundOnApproach = this.SoundOnApproach
            };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerSettings"/> class.
        /// </summary>
        [Preserve]
        public CustomerSettings() { }
    }
}
