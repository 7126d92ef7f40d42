/*
 * Shared base for issued invoice items in the InvoiceItem table. It adds a transfer state, a
 * warranty length and unit, and a deletion rule that blocks items whose transfer state is one of
 * two advance-invoice liquidation values. IssuedInvoiceItemDbEntity maps the same table with the
 * advance-invoice, received-order and issue-slip link columns, but without the computed Has*
 * overrides that IssuedInvoiceItem defines.
 */
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Validation;
using Velsara.Common.Attributes;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Pohoda.Core.DataModels.Validation.Common;

namespace Pohoda.Core.DataModels.DocumentItems
{

    [SQLite.Table("InvoiceItem")]
    public class IssuedInvoiceItemBase : InvoiceItemBase, IWarrantySupport
    {
        /// <summary>
        /// This table name is shared with IssuedInvoiceItemDbEntity's Table attribute, so both
        /// classes map to one table.
        /// </summary>
        public const string TableName = "InvoiceItem";

        private TransferTypeEnum transferred;
        /// <summary>
        /// RangeEnum restricts validation to defined TransferTypeEnum values; this value also
        /// drives IsDeleteable below.
        /// </summary>
        [RangeEnum(typeof(TransferTypeEnum))]
        public TransferTypeEnum Transferred
        {
            get { return transferred; }
            set
            {
                if (transferred != value)
                {
                    transferred = value;
                    RaisePropertyChanged(nameof(Transferred));
                }
            }
        }

        /// <summary>
        /// Null is allowed; WarrantyLengthValidation checks the value, and the setter notifies only
        /// when it changes.
        /// </summary>
        private int? warrantyLength;
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.WarrantyLength))]
        [WarrantyLengthValidation]
        public int? WarrantyLength
        {
            get { return warrantyLength; }
            set
            {
                if (warrantyLength != value)
                {
                    warrantyLength = value;
                    RaisePropertyChanged(nameof(WarrantyLength));
                }
            }
        }

        private WarrantyUnitEnum warrantyUnit;
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.WarrantyUnit))]
        [RangeEnum(typeof(WarrantyUnitEnum))]
        public WarrantyUnitEnum WarrantyUnit
        {
            get { return warrantyUnit; }
            set
            {
                if (warrantyUnit != value)
                {
                    warrantyUnit = value;
                    RaisePropertyChanged(nameof(WarrantyUnit));
                }
            }
        }

        /// <summary>
        /// Requires the base rule and a Transferred value other than the two advance-invoice
        /// liquidation states. Example: with Transferred set to LiquidationFromAdvanceInvoice the
        /// result is false even when the base allows deletion. Changing Transferred raises no
        /// notification for this property.
        /// </summary>
        [IgnoreDataMember, SQLite.Ignore]
        public override bool IsDeleteable => base.IsDeleteable &&
            Transferred.NotIn(TransferTypeEnum.LiquidationFromAdvanceInvoice, TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument);
    }


    /// <summary>
    /// Same table and link columns as IssuedInvoiceItem, but HasAdvanceInvoice, HasReceivedOrder
    /// and HasIssueSlip keep their inherited implementations here.
    /// </summary>
    [SQLite.Table(IssuedInvoiceItemBase.TableName)]
    public class IssuedInvoiceItemDbEntity : IssuedInvoiceItemBase
    {
        private Guid? advanceInvoiceGuid;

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

        [SQLite.Indexed]
        public Guid? ReceivedOrderItemGuid
        {
            get { return receivedOrderItemGuid; }
            set
            {
                if (receivedOrderItemGuid != value)
                {
                    receivedOrderItemGuid = value;
                    // Also raises the inherited HasReceivedOrder, which this class does not
                    // override.
                    RaisePropertyChanged(nameof(ReceivedOrderItemGuid));
                    RaisePropertyChanged(nameof(HasReceivedOrder));
                }
            }
        }


        private Guid? issueSlipItemGuid;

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
