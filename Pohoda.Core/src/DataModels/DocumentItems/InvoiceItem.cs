/*
 * Models one invoice line and its optional links to other documents: an advance invoice, a
 * received order item and an issue slip item, each held as a nullable GUID where null means no
 * link. Setters store the new value and raise property-changed notifications; most return early
 * when the value is unchanged. Flags marked [Ignore] and [IgnoreDataMember] are computed from
 * stored fields, so they are neither kept as SQLite columns nor serialized. The transfer kind
 * decides whether the line may be deleted.
 */
using System;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Interfaces;
using System.ComponentModel.DataAnnotations;
using SQLite;
using Velsara.Common.Extensions;
using System.Runtime.Serialization;
using Pohoda.Core.DataModels.Documents;
using Velsara.Common.Util;
using Pohoda.Core.DataModels.Validation.Common;
using Pohoda.Core.Eet;

namespace Pohoda.Core.DataModels.DocumentItems
{
    /// <summary>
    /// Invoice line that can link to an advance invoice, a received order item and an issue slip
    /// item.
    /// </summary>
    public class InvoiceItem : DocumentWithLiquidationItemBase, IRegistrationNumberTypeSupport, ILinkedToReceivedOrderDocumentItem, IDocumentItemWithEetItemType
    {
        /// <summary>
        /// Leaves every field at its default, so all link GUIDs start null, every Has flag starts
        /// false and each enum holds its zero value.
        /// </summary>
        public InvoiceItem()
        {
        }
        #region --- properties ---

        public Guid? AdvanceInvoiceGuid
        {
            get
            {
                return this._advanceInvoiceGuid;
            }

            set
            {
                // No equality check; each assignment raises a notification, and HasDocument is not
                // notified even though it depends on this value.
                _advanceInvoiceGuid = value;
                RaisePropertyChanged(nameof(AdvanceInvoiceGuid));
            }
        }
        private Guid? _advanceInvoiceGuid;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentItemEetType))]
        [RangeEnum(typeof(EetItemTypeEnum))]
        public EetItemTypeEnum EetItemType
        {
            // Expression-bodied accessor returning the backing field; the setter below notifies
            // only on a real change.
            get => eetItemType;
            set
            {
                if (eetItemType == value) return;
                eetItemType = value;
                RaisePropertyChanged(nameof(EetItemType));
            }
        }
        private EetItemTypeEnum eetItemType;

        /// <summary>
        /// True only while an advance invoice GUID is set, for example a freshly constructed item
        /// gives false.
        /// </summary>
        [IgnoreDataMember]
        [Ignore]
        public bool HasDocument => AdvanceInvoiceGuid != null;

        /// <summary>
        /// Replaces the base implementation with a check on this class's own received order item
        /// link.
        /// </summary>
        [IgnoreDataMember]
        [Ignore]
        public override bool HasReceivedOrder => ReceivedOrderItemGuid != null;

        [RangeEnum(typeof(TransferTypeEnum))]
        public TransferTypeEnum Transferred
        {
            get
            {
                return transferred;
            }

            set
            {
                if (transferred == value) return;

                transferred = value;
                RaisePropertyChanged(nameof(Transferred));
            }
        }
        private TransferTypeEnum transferred;

        /// <summary>
        /// [Indexed] gives the SQLite column an index, which speeds finding invoice lines by the
        /// received order item they came from.
        /// </summary>
        [Indexed]
        public Guid? ReceivedOrderItemGuid
        {
            get => receivedOrderItemGuid;
            set
            {
                // Nullable Guid equality treats two nulls as equal, so clearing an already empty
                // link raises nothing.
                if (receivedOrderItemGuid == value) return;
                receivedOrderItemGuid = value;
                RaisePropertyChanged(nameof(ReceivedOrderItemGuid));
                // HasReceivedOrder is derived from this GUID, so it is notified alongside it.
                RaisePropertyChanged(nameof(HasReceivedOrder));
            }
        }
        private Guid? receivedOrderItemGuid;

        [IgnoreDataMember]
        [Ignore]
        public override bool HasIssueSlip => IssueSlipItemGuid != null;

        public Guid? IssueSlipItemGuid
        {
            get => issueSlipItemGuid;
            set
            {
                if (issueSlipItemGuid == value) return;
                issueSlipItemGuid = value;
                RaisePropertyChanged(nameof(IssueSlipItemGuid));
                // HasIssueSlip depends on this GUID and is notified with it.
                RaisePropertyChanged(nameof(HasIssueSlip));
            }
        }
        private Guid? issueSlipItemGuid;

        /// <summary>
        /// Returns false when Transferred is LiquidationFromAdvanceInvoice or
        /// LiquidationFromAdvanceInvoiceTaxDocument and true for any other transfer kind.
        /// </summary>
        [IgnoreDataMember]
        [Ignore]
        public override bool IsDeleteable => Transferred.NotIn(TransferTypeEnum.LiquidationFromAdvanceInvoice, TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument);

        [RangeEnum(typeof(RegistrationNumberType))]
        public RegistrationNumberType ItemTemplateRegistrationNumberType
        {
            get => itemTemplateRegistrationNumberType;
            set
            {
                // Same guard pattern as the other setters: repeated assignment of the current type
                // is silent.
                if (itemTemplateRegistrationNumberType == value) return;

                itemTemplateRegistrationNumberType = value;
                RaisePropertyChanged(nameof(ItemTemplateRegistrationNumberType));
            }
        }
        private RegistrationNumberType itemTemplateRegistrationNumberType;

        #endregion
    }
}
