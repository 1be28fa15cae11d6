/*
 * Realm-stored local settings record with a path, a password and two login flags, whose members
 * the Preserve attributes keep from linker stripping.
 */
using Realms;

namespace NordeRo.GlobalBooker.Models
{
    [Preserve(AllMembers = true, Conditional = false)]
    public class LocalSettings : RealmObject
    {
		#region Public Properties

		[Preserve]
		public string Path { get; set; }
		[Preserve]
		public string Password { get; set; }
		[Preserve]
		public bool OpenAuthLogin { get; set; }
		[Preserve]	        
		public bool EnableAutoLogin { get; set; }     

		#endregion
		#region Public Methods

		/// <summary>
		/// Realm needs this public parameterless constructor to create instances of the class.
		/// </summary>
		[Preserve]
        public LocalSettings()
        { }

		#endregion
    }
}
