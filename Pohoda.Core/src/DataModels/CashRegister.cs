/*
 * Holds a syncable cash register record with length-limited code and name, an optional
 * cancellation date and currency, and equality based only on the inherited Guid.
 */
using Velsara.Common.Extensions;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pohoda.Core.DataModels
{
    public class CashRegister : PhSyncableEntityBase
    {
        [StringLength(10, MinimumLength = 1)]
        public string Code { get; set; }

        [StringLength(24, MinimumLength = 1)]
        public string Name { get; set; }

        private DateTime? cancelationDate;
        /// <summary>
        /// Every assignment goes through AdjustKindForDate, so the backing field only holds values
        /// that passed that adjustment.
        /// </summary>
        public DateTime? CancelationDate { get => cancelationDate; set => cancelationDate = value.AdjustKindForDate(); }

        public Guid? CurrencyGuid { get; set; }

        public bool IsExchangeRateFixed { get; set; }

        public bool IsOffered { get; set; }

        public override bool Equals(object obj)
        {
            // A null or non-CashRegister argument fails the pattern and returns false.
            if (!(obj is CashRegister cr)) return false;
            return cr.Guid == Guid;
        }

        public override int GetHashCode()
        {
            // Hashes the same Guid that Equals compares, so equal registers share a hash code.
            return Guid.GetHashCode();
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
