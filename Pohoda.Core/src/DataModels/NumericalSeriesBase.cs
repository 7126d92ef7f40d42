/*
 * Base for document number series. It holds prefix, suffix, counter, minimum and format settings
 * and builds the next document number from them. ValidFrom, ValidTo and ModifiedDate normalize
 * values on assignment through the Velsara extensions, so the stored values are always the
 * adjusted ones. NsDocumentGuid is the SQLite primary key. The class raises no change
 * notifications of its own.
 */
using System;
using SQLite;
using Velsara.Common.Extensions;

namespace Pohoda.Core.DataModels
{
    public abstract class NumericalSeriesBase : RecordBase
    {
        private DateTime validFrom;
        private DateTime validTo;

        [PrimaryKey]
        public Guid NsDocumentGuid { get; set; }

        public string DocumentNumberOrderFormat { get; set; }

        public int DocumentNumberOrderLength { get; set; }

        public int UserOrder { get; set; }

        public int DeviceOrder { get; set; }

        public int DocumentNumberOrder { get; set; }

        public int MinimalDocumentNumber { get; set; }

        public string DocumentNumber { get; set; }

        public string PrefixNumber { get; set; }

        public string SuffixNumber { get; set; }

        public string SuffixNumberWithoutDocumentNumberOrder { get; set; }

        public Guid? CashRegisterGuid { get; set; }

        public DateTime ValidFrom
        {
            get => validFrom;
            set => validFrom = value.AdjustKindForDate();
        }

        public DateTime ValidTo
        {
            get => validTo;
            set => validTo = value.AdjustKindForDate();
        }

        public bool IsOnline { get; set; }

        public bool IsFixed { get; set; }

        private DateTimeOffset modifiedDate;

        public DateTimeOffset ModifiedDate
        {
            get => modifiedDate;
            set => modifiedDate = value.AdjustZoneForDateWithTime();
        }

        /// <summary>
        /// Reads the counter and raises it to MinimalDocumentNumber if lower, without writing
        /// anything back, so repeated calls return the same number until DocumentNumberOrder
        /// changes. For example, prefix "FV", suffix "-", order 0, minimum 1 and format "0000" give
        /// "FV-0001".
        /// </summary>
        public string GetNextDocumentNumber()
        {
            var docNumberOrder = this.DocumentNumberOrder;

            if (docNumberOrder < this.MinimalDocumentNumber)
            {
                docNumberOrder = this.MinimalDocumentNumber;
            }

            // A null prefix or suffix concatenates as empty text. A null or empty format falls
            // back to the general integer format, so the result has no zero padding.
            return this.PrefixNumber + this.SuffixNumberWithoutDocumentNumberOrder + docNumberOrder.ToString(this.DocumentNumberOrderFormat);
        }
    }
}
