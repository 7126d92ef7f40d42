/*
 * Syncable bank account record with length-limited text details, a currency link and an optional
 * cancellation date; equality and hashing use the inherited Guid alone.
 */
namespace Pohoda.Core.DataModels
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using SQLite;
    using Velsara.Common.Extensions;

    public class BankAccount : SyncableEntityBase
    {
        private DateTime? cancelationDate;

        [StringLength(80, MinimumLength = 0)]
        public string Name { get; set; }

        [StringLength(34, MinimumLength = 0)]
        public string AccountNo { get; set; }

        [StringLength(11, MinimumLength = 0)]
        public string BankCode { get; set; }

        [StringLength(30, MinimumLength = 0)]
        public string SWIFT { get; set; }

        [StringLength(80, MinimumLength = 0)]
        public string BankName { get; set; }

        [StringLength(80, MinimumLength = 0)]
        public string IBAN { get; set; }

        public Guid? CurrencyGuid { get; set; }

        public bool IsExchangeRateFixed { get; set; }

        /// <summary>
        /// Indexed in SQLite so queries that filter on the offered flag can use the index.
        /// </summary>
        [Indexed]
        public bool IsOffered { get; set; }

        public DateTime? CancelationDate
        {
            get => cancelationDate;
            // Stores what AdjustKindForDate returns, not the raw assigned value.
            set => cancelationDate = value.AdjustKindForDate();
        }

        public int? PaymentTerminalType { get; set; }

        /// <summary>
        /// Two accounts are equal when their Guids match, whatever their other fields hold; any
        /// object that is not a BankAccount, including null, is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var bankAccount = obj as BankAccount;

            if (bankAccount == null)
            {
                return false;
            }

            return bankAccount.Guid == Guid;
        }

        /// <summary>
        /// Hashes the Guid only, consistent with Equals, so editing the name or number keeps an
        /// account findable in hash sets.
        /// </summary>
        public override int GetHashCode()
        {
            return Guid.GetHashCode();
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
