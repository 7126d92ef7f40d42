/*
 * Adapts the received-invoice header to the supplier side. It relabels the partner and date
 * captions, hides the customer and delivery address, and keeps the due date in step with the
 * partner, payment type and registration date. Both a partner change and a date change end by
 * recalculating the due date through the liability helper, so the due date follows the latest of
 * those inputs.
 */
using System;
using System.Threading.Tasks;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.Helpers;

namespace Pohoda.Core.ViewModels.Documents.ReceivedInvoice
{
    public class ReceivedInvoiceHeaderChildViewModel : DocumentWithLiquidationHeaderChildViewModelBase<
        DataModels.Documents.ReceivedInvoice, ReceivedInvoiceItem, ReceivedInvoiceViewModel,
        ReceivedInvoiceNumericalSerie, ReceivedInvoiceFactory, ReceivedInvoiceItemViewModel, 
        ReceivedInvoiceLiquidation, ReceivedInvoiceLiquidationViewModel
    >
    {
        public override string BusinessPartnerTitleText => SharedStrings.DocumentBusinessPartnerSupplierTitle;
        public override bool ShowDeliveryAddress => false;

        public override string DateLabelTitle => SharedStrings.DateOfRegistrationTitle;
        public override string DateTaxLabelTitle => SharedStrings.DeductionDeliveryDateTitle;
        public override bool IsBusinessPartnerVisible => true;
        public override bool ShowCustomer => false;
        public override bool ShowSupplier => true;
        /// <summary>
        /// Order matters here. The base applies the partner first, then the payment type is taken
        /// from that partner, and only then is the due date recomputed from the new payment type.
        /// </summary>
        public override async Task OnBusinessPartnerChanged(BusinessPartner businessPartner)
        {
            await base.OnBusinessPartnerChanged(businessPartner);
            UpdatePaymentTypeByBusinessPartner(businessPartner);
            await SetDueDateOnPaymentTypeChangeAsync();
        }

        public override async Task SetDueDateOnPaymentTypeChangeAsync()
        {
            // Documents opened through error cloning keep the due date they arrived with, and no
            // recalculation happens.
            if (Parent.InitParameters.IsOpenedFromErrorCloning)
            {
                return;
            }

            // The due date comes from the registration date, supplier, payment type and the
            // invoice's own Guid.
            Parent.Data.DateDue = await DocumentHelper.GetDueDateForLiabilities<DataModels.Documents.ReceivedInvoice>(Parent.Data.Date, Parent.Data.BusinessPartnerGuid, Parent.Data.PaymentTypeGuid, Parent.Data.Guid);
        }

        public override async Task SetDateAsync(DateTime date)
        {
            await base.SetDateAsync(date);
            // On every date change, the tax date (labelled as the deduction delivery date) is
            // overwritten with the registration date before the due date is recomputed.
            Parent.Data.DateTax = date;
            await SetDueDateOnPaymentTypeChangeAsync();
        }
    }
}
