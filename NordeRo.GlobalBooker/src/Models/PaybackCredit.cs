/*
 * Realm-stored payback credit text, kept together with the data stamp of the response it came
 * from. The constructor and Update copy the stamp and the data only when the response reports that
 * it is out of sync; otherwise the object keeps its current values.
 */
using NordeRo.GlobalBooker.ResponseData;
using Newtonsoft.Json;
using Realms;

namespace NordeRo.GlobalBooker.Models
{
    [Preserve(AllMembers = true, Conditional = false)]
    public class PaybackCredit : RealmObject
    {
        #region Public Properties

        [Preserve]
        public string Description { get; set; }

        [Preserve]
        public string DataStamp { get; set; }

        #endregion

        #region Declarations and Constructors

        [Preserve]
        public PaybackCredit()
        { }
        public PaybackCredit(DataStampedResponse<string> paybackCredit)
        {
            // If the response is in sync, the new object keeps a null description and a null
            // stamp.
            if (paybackCredit.InSync == DataStampedResponse<string>.InSyncCode.No)
            {
                DataStamp = paybackCredit.DataStamp?.Clone() as string;
                Description = paybackCredit?.Data;
            }
        }
        public void Update(DataStampedResponse<string> paybackCredit, Realm realm)
        {
            // If the response is in sync, no transaction is opened and nothing is written.
            if (paybackCredit.InSync == DataStampedResponse<string>.InSyncCode.No)
            {
                // Realm allows changes to a managed object only inside a write transaction, and
                // the commit stores both fields together.
                using (Transaction transaction = realm.BeginWrite())
                {
                    DataStamp = paybackCredit.DataStamp?.Clone() as string;
                    Description = paybackCredit?.Data;

                    transaction.Commit();
                }
            }
        }
        #endregion
    }
}
