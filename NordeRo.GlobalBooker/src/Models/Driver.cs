/*
 * Driver details kept as a Realm object, with every stored member marked Preserve so linking keeps
 * it. Clone builds a detached copy, and Update copies another driver's values onto this one,
 * replacing the photo only under the condition checked there.
 */
using Realms;
using System;

namespace NordeRo.GlobalBooker.Models
{
    [Preserve(AllMembers = true, Conditional = false)]
    public class Driver : RealmObject, ICloneable
    {
        [Preserve]
        public Driver()
        {
        }

        [Preserve]
        public string DriverContactNumber { get; set; }

        [Preserve]
        public string DriverName { get; set; }
        [Preserve]
        public bool DriverPhotoExists { get; set; }
        [Preserve]
        public string DriverIdentifier { get; set; }
        [Preserve]
        public int AverageRating { get; set; }
        [Preserve]
        public int DriverNumber { get; set; }

        /// <summary>
        /// Ignored keeps the photo bytes out of the Realm store; they exist only on the object in
        /// memory.
        /// </summary>
        [Ignored]
        public byte[] DriverPhoto { get; set; }
        [Preserve]
        public string DriverTaxiLicenceNumber { get; set; }

        /// <summary>
        /// Returns a new unmanaged Driver with the photo copied into a new array; strings are
        /// immutable, so their Clone returns the same instance.
        /// </summary>
        public object Clone()
        {
            return new Driver
            {
                DriverContactNumber = DriverContactNumber?.Clone() as string,
                DriverName = DriverName?.Clone() as string,
                DriverPhotoExists = DriverPhotoExists,
                DriverIdentifier = DriverIdentifier?.Clone() as string,
                AverageRating = AverageRating,
                DriverNumber = DriverNumber,
                DriverPhoto = DriverPhoto?.Clone() as byte[],
                DriverTaxiLicenceNumber = DriverTaxiLicenceNumber?.Clone() as string
            };
        }

        public void Update(Driver driver)
        {
            // Computed before DriverNumber is overwritten below; moving it after that assignment
            // would make it always false.
            var updateDriverPhoto = !(DriverNumber == driver.DriverNumber);

            DriverContactNumber = driver.DriverContactNumber?.Clone() as string;
            DriverName = driver.DriverName?.Clone() as string;
            DriverPhotoExists = driver.DriverPhotoExists;
            DriverIdentifier = driver.DriverIdentifier?.Clone() as string;
            AverageRating = driver.AverageRating;
            DriverNumber = driver.DriverNumber;
            // The photo changes only when the driver number differs and a photo is already held;
            // for example, numbers 12 and 12 keep the current bytes even if the source has new
            // ones.
            if (updateDriverPhoto)
            {
                //only if someone else is drive, otherwise photo downloaded ATI
                if (DriverPhoto != null)
                    DriverPhoto = driver.DriverPhoto?.Clone() as byte[];
            }
            DriverTaxiLicenceNumber = driver.DriverTaxiLicenceNumber?.Clone() as string;
        }
    }
}
