/*
 * A filter section of seven document-type flags; the preset has four set and three cleared.
 * IsEmpty equals IsDefault, and every flag change publishes a recompute message through the base.
 */
namespace Pohoda.Core.Filters.SectionModels
{
    public class SaleVoucherTypeFilterSectionModel : FilterSectionModelBase
    {
        /// <summary>
        /// Default requires IsSaleVoucher, IsDeposit, IsWithdrawal and IsPartiallyRefundedDocument
        /// set, and IsRefundingDocument, IsRefundingDocumentWithoutBinding and IsRefundedDocument
        /// cleared. For example, the preset plus IsRefundedDocument gives false, and a fresh
        /// instance with every flag false also gives false.
        /// </summary>
        public override bool IsDefault() => this.IsSaleVoucher && this.IsDeposit && this.IsWithdrawal && !this.IsRefundingDocument && !this.IsRefundingDocumentWithoutBinding && !this.IsRefundedDocument && this.IsPartiallyRefundedDocument;

        public override bool IsEmpty() => this.IsDefault();

        /// <summary>
        /// Every flag starts false, so the preset has to be assigned explicitly before the section
        /// reads as default.
        /// </summary>
        private bool isSaleVoucher;
        public bool IsSaleVoucher
        {
            get => this.isSaleVoucher;
            set
            {
                if (this.isSaleVoucher == value)
                    return;
                this.isSaleVoucher = value;
                this.RaisePropertyChanged(nameof(IsSaleVoucher));
            }
        }
        private bool isDeposit;
        public bool IsDeposit
        {
            get => this.isDeposit;
            set
            {
                if (this.isDeposit == value)
                    return;
                this.isDeposit = value;
                this.RaisePropertyChanged(nameof(IsDeposit));
            }
        }
        private bool isWithdrawal;
        public bool IsWithdrawal
        {
            get => this.isWithdrawal;
            set
            {
                if (this.isWithdrawal == value)
                    return;
                this.isWithdrawal = value;
                this.RaisePropertyChanged(nameof(IsWithdrawal));
            }
        }
        /// <summary>
        /// This flag is cleared in the default preset, along with the next two; setting any of them
        /// moves the section off default.
        /// </summary>
        private bool isRefundingDocument;
        public bool IsRefundingDocument
        {
            get => this.isRefundingDocument;
            set
            {
                if (this.isRefundingDocument == value)
                    return;
                this.isRefundingDocument = value;
                this.RaisePropertyChanged(nameof(IsRefundingDocument));
            }
        }
        private bool isRefundingDocumentWithoutBinding;
        public bool IsRefundingDocumentWithoutBinding
        {
            get => this.isRefundingDocumentWithoutBinding;
            set
            {
                if (this.isRefundingDocumentWithoutBinding == value)
                    return;
                this.isRefundingDocumentWithoutBinding = value;
                this.RaisePropertyChanged(nameof(IsRefundingDocumentWithoutBinding));
            }
        }
        private bool isRefundedDocument;
        public bool IsRefundedDocument
        {
            get => this.isRefundedDocument;
            set
            {
                if (this.isRefundedDocument == value)
                    return;
                this.isRefundedDocument = value;
                this.RaisePropertyChanged(nameof(IsRefundedDocument));
            }
        }
        private bool isPartiallyRefundedDocument;
        public bool IsPartiallyRefundedDocument
        {
            get => this.isPartiallyRefundedDocument;
            set
            {
                if (this.isPartiallyRefundedDocument == value)
                    return;
                this.isPartiallyRefundedDocument = value;
                this.RaisePropertyChanged(nameof(IsPartiallyRefundedDocument));
            }
        }
    }
}
