/*
 * Binds the generic document liquidation view-model service to advance invoice liquidations,
 * advance invoices and their items, adding no behavior of its own.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.EntityService.Services;

namespace Pohoda.Core.Services.ViewModelServices
{
    public class AdvanceInvoiceLiquidationViewModelService
        : DocumentLiquidationViewModelService<AdvanceInvoiceLiquidation, AdvanceInvoice, AdvanceInvoiceItem>
    {
    }
}
