/*
 * Header child view model for issued invoices, reacting to edits made in the invoice header. A
 * business-partner change updates the payment type and then the due date. Removing items forces
 * online saving when any item came from a received order. A change to the tax date rechecks the
 * VAT calculation method.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.Helpers;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Util;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoice
{
    public class IssuedInvoiceHeaderChildViewModel : IssuedInvoiceHeaderChildViewModelBase<DataModels.Documents.IssuedInvoice,
        IssuedInvoiceItem, IssuedInvoiceViewModel, IssuedInvoiceNumericalSerie, IssuedInvoiceFactory,
        IssuedInvoiceItemViewModel, IssuedInvoiceLiquidationViewModel, IssuedInvoiceLiquidation>
    {
        /// <summary>
        /// The order matters: the due date is recomputed only after the payment type has been taken
        /// from the new partner, so it reflects that payment type rather than the previous one.
        /// </summary>
        public override async Task OnBusinessPartnerChanged(BusinessPartner businessPartner)
        {
            await base.OnBusinessPartnerChanged(businessPartner);
            UpdatePaymentTypeByBusinessPartner(businessPartner);
            await SetDueDateOnPaymentTypeChangeAsync();
        }

        protected override void RemoveItemsAndRecalculate()
        {
            // The check runs before the base removes the items. Once they are gone, it would no
            // longer be possible to see whether any of them carried a received order.
            if (Parent.Data.Items.Any(x => x.HasReceivedOrder))
            {
                Parent.ForceOnlineSaving(SharedStrings.InternetConnectionRequiredWhenSavingInvoiceWithReceivedOrderWithChangedItems);
            }
            base.RemoveItemsAndRecalculate();
        }

        public override void HandleDataChange(ParentDataChanged e)
        {
            base.HandleDataChange(e);
            // Only a change to DateTax triggers the check. The property name is passed through so
            // the helper knows which date changed.
            if (e.Property == nameof(DataModels.Documents.IssuedInvoice.DateTax))
            {
                CheckAndSetVatCalculationMethodOnDateChange(nameof(DataModels.Documents.IssuedInvoice.DateTax));
            }
        }
    }
}
