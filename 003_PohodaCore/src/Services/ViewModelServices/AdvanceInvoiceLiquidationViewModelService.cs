using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.Settings;
using Pohoda.Core.DataModels.Settings.Interfaces;
using Pohoda.Core.DataModels.Special;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.MobileSync.Managers;

namespace Pohoda.Core.Services.ViewModelServices
{
    /// <summary>
    /// Only binds the liquidation base service to advance invoice types; all behaviour is
    /// inherited.
    /// </summary>
    public class AdvanceInvoiceLiquidationViewModelService
        : DocumentLiquidationViewModelService<AdvanceInvoiceLiquidation, AdvanceInvoice, AdvanceInvoiceItem>
    {
    }
}
