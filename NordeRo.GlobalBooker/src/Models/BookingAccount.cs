/*
 * Holds the account, user and cost-centre credentials attached to a booking as a Realm-persisted
 * object. Every copy path builds new values with string Clone calls, with null fields staying
 * null. The constructor that takes AccountDetails fills six fields, while Clone and Update also
 * carry OrderNumber.
 */
using System;
using Realms;

namespace NordeRo.GlobalBooker.Models
{
    public class BookingAccount : RealmObject, ICloneable
    {
        public string AccountNumber { get; set; }

        public string AccountPIN { get; set; }

        public string UserNumber { get; set; }

        public string UserPIN { get; set; }

        public string CostCentreID { get; set; }

        public string CostCentreName { get; set; }

        public string OrderNumber { get; set; }

        /// <summary>
        /// Parameterless constructor marked Preserve so the linker keeps it for Realm to use when
        /// materialising stored objects.
        /// </summary>
        [Preserve]
        public BookingAccount()
        {
        }

        /// <summary>
        /// Copies six fields from AccountDetails, leaving OrderNumber unset and therefore null.
        /// </summary>
        public BookingAccount(AccountDetails account)
        {
            AccountNumber = account.AccountNumber?.Clone() as string;
            AccountPIN = account.AccountPIN?.Clone() as string;
            UserNumber = account.UserNumber?.Clone() as string;
            UserPIN = account.UserPIN?.Clone() as string;
            CostCentreID = account.CostCentreID?.Clone() as string;
            CostCentreName = account.CostCentreName?.Clone() as string;
        }

        /// <summary>
        /// Builds a fresh unmanaged BookingAccount with all seven fields copied.
        /// </summary>
        public object Clone()
        {
            BookingAccount clone = new BookingAccount();
            clone.AccountNumber = this.AccountNumber?.Clone() as string;
            clone.AccountPIN = AccountPIN?.Clone() as string;
            clone.UserNumber = UserNumber?.Clone() as string;
            clone.UserPIN = UserPIN?.Clone() as string;
            clone.CostCentreID = CostCentreID?.Clone() as string;
            clone.CostCentreName = CostCentreName?.Clone() as string;
            clone.OrderNumber = OrderNumber?.Clone() as string;
            return clone;
        }

        /// <summary>
        /// Overwrites all seven fields from the given account, including with nulls, so an account
        /// whose OrderNumber is null clears this one.
        /// </summary>
        public void Update(BookingAccount account)
        {
            // A null source leaves every field unchanged.
            if (account == null)
                return;
            this.AccountNumber = account.AccountNumber?.Clone() as string;
            this.AccountPIN = account.AccountPIN?.Clone() as string;
            this.UserNumber = account.UserNumber?.Clone() as string;
            this.UserPIN = account.UserPIN?.Clone() as string;
            this.CostCentreID = account.CostCentreID?.Clone() as string;
            this.CostCentreName = account.CostCentreName?.Clone() as string;
            this.OrderNumber = account.OrderNumber?.Clone() as string;
        }
    }
}
