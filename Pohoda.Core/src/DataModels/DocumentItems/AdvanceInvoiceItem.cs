/*
 * Holds an advance invoice line on top of the liquidation item base, adding a registration-number
 * template type, a transfer state and a HasInvoice flag. The two settable properties raise change
 * notifications only when the value really changes. HasInvoice is read-only from outside, changes
 * only through SetHasInvoice, and is kept out of SQLite storage and data-contract serialization.
 */
using Pohoda.Core.DataModels.Enums;
using Velsara.Common.Attributes;
using System.Runtime.Serialization;
using Pohoda.Core.DataModels.Validation.Common;

namespace Pohoda.Core.DataModels.DocumentItems
{
    public class AdvanceInvoiceItem : DocumentWithLiquidationItemBase, IRegistrationNumberTypeSupport
    {
        private RegistrationNumberType itemTemplateRegistrationNumberType;

        [RangeEnum(typeof(RegistrationNumberType))]
        public RegistrationNumberType ItemTemplateRegistrationNumberType
        {
            get => itemTemplateRegistrationNumberType;
            set
            {
                if (itemTemplateRegistrationNumberType == value) { return; }
                itemTemplateRegistrationNumberType = value;
                RaisePropertyChanged(nameof(ItemTemplateRegistrationNumberType));
            }
        }

        private TransferTypeEnum transferred;

        public TransferTypeEnum Transferred
        {
            get => transferred;
            set
            {
                if (transferred == value) { return; }
                transferred = value;
                RaisePropertyChanged(nameof(Transferred));
            }
        }

        private bool hasInvoice;

        [SQLite.Ignore]
        [IgnoreDataMember]
        public override bool HasInvoice => hasInvoice;

        /// <summary>
        /// Unlike the setters above, this has no equality guard, so every call raises a HasInvoice
        /// notification, even when the value is unchanged.
        /// </summary>
        public void SetHasInvoice(bool value)
        {
            hasInvoice = value;
            RaisePropertyChanged(nameof(HasInvoice));
        }
    }
}
