/*
 * Liquidation menu for issued invoices, using the inherited liquidation actions unchanged.
 */
using Pohoda.Core.DataModels.Liquidations;

namespace Pohoda.Core.Services.EntityActionMenuProviders
{
	public class IssuedInvoiceLiquidationActionMenuProvider : DocumentLiquidationActionMenuProvider<IssuedInvoiceLiquidation>
	{
	}
}
