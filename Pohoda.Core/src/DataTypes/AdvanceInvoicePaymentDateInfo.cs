/*
 * Pairs an advance invoice id with a payment date; each assigned date passes through
 * AdjustKindForDate before it is stored.
 */
using System;
using Velsara.Common.Extensions;

namespace Pohoda.Core.DataTypes
{
    public class AdvanceInvoicePaymentDateInfo
    {
        private DateTime date;
        public Guid AdvanceInvoiceGuid { get; set; }

        public DateTime Date
        {
            get => date;
            set => date = value.AdjustKindForDate();
        }
    }
}
