/*
 * Specializes the generic liquidation view-model service for issued invoice liquidations over
 * issued invoice items, adding no members.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Util;

namespace Pohoda.Core.Services.ViewModelServices
{
    public class InvoiceLiquidationViewModelService : DocumentLiquidationViewModelService<IssuedInvoiceLiquidation, IssuedInvoice, IssuedInvoiceItem>
    {
    }
}
