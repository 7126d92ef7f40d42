/*
 * Wraps one document item as a grid row and exposes flags that decide whether the registration
 * number row, the refund icons and the delete action are shown. Flags derived from the item are
 * re-announced in two cases: when the row's Data is replaced, and when the wrapped item reports a
 * change to a property that a flag reads. RefundedDocumentRefundType is set from outside the row
 * and drives the refunded icon.
 */
namespace Pohoda.Core.ViewModels.Documents {
    #region Using Directives

    using System.Collections.Generic;
    using System.ComponentModel;
    using DataModels;
    using DataModels.DocumentItems;
    using DataModels.Enums;
    using Extensions;
    using MvvmCross.ViewModels;
    using Velsara.Common.Constants.Enums;
    using Velsara.Common.Extensions;

    #endregion

    public class DocumentItemGridRowViewModel<TDocumentItem> : EntityGridRowViewModelBase<TDocumentItem> where TDocumentItem : class, IDocumentItem, IMvxNotifyPropertyChanged {
        #region Instance variables

        /// <summary>
        /// Registration number types this row may show. A type outside this set hides the row even
        /// when the item has a number.
        /// </summary>
        private readonly IEnumerable<RegistrationNumberType> supportedRegistrationNumberTypes;
        private RefundDocumentTypeEnum refundedDocumentRefundType;

        #endregion

        public RefundDocumentTypeEnum RefundedDocumentRefundType {
            get => this.refundedDocumentRefundType;
            set {
                // Returning early on an equal value avoids duplicate notifications for this
                // property and for the icon flag.
                if (this.refundedDocumentRefundType == value) return;

                this.refundedDocumentRefundType = value;

                this.RaisePropertyChanged(() => this.RefundedDocumentRefundType);
                // The icon flag reads this field, so it must be re-announced whenever the refund
                // type changes.
                this.RaisePropertyChanged(() => this.IsRefundedSaleVoucherItemIconVisible);
            }
        }

        public bool IsRefundedSaleVoucherItemIconVisible => this.RefundedDocumentRefundType != RefundDocumentTypeEnum.None;

        public bool IsDeleteable => this.Data.IsDeleteable;

        public string RegistrationNumberTitle => SharedStrings.RegistrationNumberShort;

        /// <summary>
        /// Items that don't implement IRegistrationNumberSupport yield false. For the rest, the
        /// template type must both have a number and be one of the supported types.
        /// </summary>
        public bool IsRegistrationNumberRowVisible
            => (this.Data as IRegistrationNumberSupport) is { } dataAsTemplateWithRegistrationNumber
               && dataAsTemplateWithRegistrationNumber.ItemTemplateRegistrationNumberType.HasRegistrationNumber()
               && dataAsTemplateWithRegistrationNumber.ItemTemplateRegistrationNumberType.In(this.supportedRegistrationNumberTypes);

        /// <summary>
        /// Only SaleVoucherItem data can show this icon. For any other item type the flag is false.
        /// </summary>
        public bool IsRefundingSaleVoucherItemIconVisible => (this.Data as SaleVoucherItem) is { } dataAsSaleVoucherItem && dataAsSaleVoucherItem.RefundedQuantity.HasValueAndDiffersFromZero();

        #region Constructors

        public DocumentItemGridRowViewModel(IEnumerable<RegistrationNumberType> supportedRegistrationNumberTypes, TDocumentItem data) : base(data) =>
            this.supportedRegistrationNumberTypes = supportedRegistrationNumberTypes;

        #endregion

        protected override MvxInpcInterceptionResult InterceptRaisePropertyChanged(PropertyChangedEventArgs changedArgs) {
            var result = base.InterceptRaisePropertyChanged(changedArgs);

            // Replacing Data swaps the item that these flags read, so bound views must re-query
            // them.
            if (changedArgs.PropertyName == nameof(this.Data)) {
                this.RaisePropertyChanged(() => this.IsRegistrationNumberRowVisible);
                this.RaisePropertyChanged(() => this.IsRefundingSaleVoucherItemIconVisible);
            }

            return result;
        }

        /// <summary>
        /// Maps item property names to the row flags that depend on them. Any other name is handled
        /// only by the base.
        /// </summary>
        protected override void DataOnPropertyChanged(object sender, PropertyChangedEventArgs e) {
            base.DataOnPropertyChanged(sender, e);

            if (e.PropertyName == nameof(IRegistrationNumberSupport.ItemTemplateRegistrationNumberType)) this.RaisePropertyChanged(() => this.IsRegistrationNumberRowVisible);

            if (e.PropertyName == nameof(SaleVoucherItem.RefundedQuantity)) this.RaisePropertyChanged(() => this.IsRefundingSaleVoucherItemIconVisible);

            if (e.PropertyName == nameof(IDocumentItem.IsDeleteable)) this.RaisePropertyChanged(() => this.IsDeleteable);
        }
    }
}
