/*
 * Restricts item editing on received invoices. VAT edits are limited on liquidated invoices and
 * reverse-charge items, and serial-number items lose editing of significant properties.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Extensions;
using Velsara.Common.Extensions;

namespace Pohoda.Core.ViewModels.Documents.ReceivedInvoice
{
    public class ReceivedInvoiceItemViewModel : DocumentItemViewModelBase<DataModels.Documents.ReceivedInvoice, ReceivedInvoiceItem, ReceivedInvoiceFactory>
    {
        private bool hasDocumentLiquidation;
        public override bool IsVatRateEditable => base.IsVatRateEditable && !Data.ReverseCharge;

        /// <summary>
        /// Set from the init parameters in PrepareProperties. It raises its own change notification
        /// on every assignment, even when the value is unchanged.
        /// </summary>
        private bool HasDocumentLiquidation
        {
            get => hasDocumentLiquidation;
            set
            {
                hasDocumentLiquidation = value;
                RaisePropertyChanged(() => HasDocumentLiquidation);
            }
        }

        /// <summary>
        /// The VAT edit and clear commands are both hidden while the invoice has a liquidation.
        /// </summary>
        public override bool IsEditVatCommandVisible => base.IsEditVatCommandVisible && !HasDocumentLiquidation;

        public override bool IsClearVatCommandVisible => base.IsClearVatCommandVisible && !HasDocumentLiquidation;
        protected override void PrepareProperties()
        {
            base.PrepareProperties();
            HasDocumentLiquidation = InitParameters.HasDocumentLiquidation;
        }

        /// <summary>
        /// Visible only for data implementing IRegistrationNumberTypeSupport whose template type
        /// has registration numbers and whose registration number name is not blank.
        /// </summary>
        public override bool IsRegistrationNumberVisible =>
            Data is IRegistrationNumberTypeSupport regNumberData 
            && regNumberData.ItemTemplateRegistrationNumberType.HasRegistrationNumber()
            && !Data.RegistrationNumberName.IsNullOrWhiteSpace();

        /// <summary>
        /// Serial-number items are locked, and null Data also disables editing.
        /// </summary>
        public override bool CanEditSignificantProperties =>
            base.CanEditSignificantProperties && Data != null && !(Data.ItemTemplateRegistrationNumberType == RegistrationNumberType.SerialNumber);
    }
}
