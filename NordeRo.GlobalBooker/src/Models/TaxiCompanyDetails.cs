namespace NordeRo.GlobalBooker.Models
{
    using System;
    using Realms;
    /// <summary>
    /// Used to display and send the telephone 
    /// number to get to the company responsible for the driver/vehicle 
    /// that is assigned to the booking
    /// </summary>
    public class TaxiCompanyDetails : RealmObject, ICloneable
        {
        /// <summary>
        /// Name of the taxi company
        /// </summary>
        /// <value>The name of the company.</value>
        public string CompanyName { get; set; }

        /// <summary>
        /// The telephone number to make calls to
        /// </summary>
        public string TelopContactNumber { get; set; }

        /// <summary>
        /// Copies the name and number from another instance inside a single write transaction, so
        /// this object must already be managed by the given realm. Both fields are committed
        /// together or not at all.
        /// </summary>
        public void Update(TaxiCompanyDetails taxiCompanyDetails, Realm realm)
            {
            // Realm refuses changes to a managed object outside a write transaction; disposing
            // without Commit rolls the changes back.
            using (var transaction = realm.BeginWrite())
                {
                CompanyName = taxiCompanyDetails.CompanyName?.Clone() as string;
                TelopContactNumber = taxiCompanyDetails.TelopContactNumber?.Clone() as string;

                transaction.Commit();
                }
            }

        /// <summary>
        /// Creates a copy of these company details.
        /// </summary>
        public object Clone()
            {
            // The copy is a new object not attached to any realm, so it can be changed freely
            // without a write transaction.
            TaxiCompanyDetails taxiCompanyDetails = new TaxiCompanyDetails();

            taxiCompanyDetails.CompanyName = CompanyName?.Clone() as string;
            taxiCompanyDetails.TelopContactNumber = TelopContactNumber?.Clone() as string;

            return taxiCompanyDetails;
            }

        /// <summary>
        /// Default constructor that is required when creating a Realm class
        /// </summary>
        [Preserve]
        public TaxiCompanyDetails() {}
        }
}
