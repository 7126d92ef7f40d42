/*
 * Issued invoice item in the InvoiceItem table that adds links to an advance invoice, a received
 * order item and an issue slip item. Each link backs a computed Has* flag that is neither
 * serialized nor stored.
 */
using System;
using System.Runtime.Serialization;

namespace Pohoda.Core.DataModels.DocumentItems
{

    [SQLite.Table("InvoiceItem")]
    public class IssuedInvoiceItem :  IssuedInvoiceItemBase, ILinkedToReceivedOrderDocumentItem
    {
        private Guid? advanceInvoiceGuid;

        [IgnoreDataMember, SQLite.Ignore]
        public override bool HasAdvanceInvoice
        {
            get { return AdvanceInvoiceGuid.HasValue; }
        }

        /// <summary>
        /// Notifies on every assignment, even when unchanged, and does not raise HasAdvanceInvoice.
        /// </summary>
        public Guid? AdvanceInvoiceGuid
        {
            get { return advanceInvoiceGuid; }
            set
            {
                advanceInvoiceGuid = value;
                RaisePropertyChanged(nameof(AdvanceInvoiceGuid));
            }
        }

        private Guid? receivedOrderItemGuid;

        [IgnoreDataMember, SQLite.Ignore]
        public override bool HasReceivedOrder
        {
            get { return ReceivedOrderItemGuid.HasValue; }
        }

        /// <summary>
        /// Indexed column; a change also raises HasReceivedOrder, because that flag is computed
        /// from this GUID and raises nothing by itself.
        /// </summary>
        [SQLite.Indexed]
        public Guid? ReceivedOrderItemGuid
        {
            get { return receivedOrderItemGuid; }
            set
            {
                if (receivedOrderItemGuid != value)
                {
                    receivedOrderItemGuid = value;
                    RaisePropertyChanged(nameof(ReceivedOrderItemGuid));
                    RaisePropertyChanged(nameof(HasReceivedOrder));
                }
            }
        }


        private Guid? issueSlipItemGuid;

        [IgnoreDataMember, SQLite.Ignore]
        public override bool HasIssueSlip =>
            IssueSlipItemGuid.HasValue;

        /// <summary>
        /// As with ReceivedOrderItemGuid, a change also refreshes the computed HasIssueSlip.
        /// </summary>
        public Guid? IssueSlipItemGuid
        {
            get { return issueSlipItemGuid; }
            set
            {
                if (issueSlipItemGuid != value)
                {
                    issueSlipItemGuid = value;
                    RaisePropertyChanged(nameof(IssueSlipItemGuid));
                    RaisePropertyChanged(nameof(HasIssueSlip));
                }
            }
        }
    }

}
