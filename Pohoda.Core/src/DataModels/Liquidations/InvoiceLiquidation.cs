/*
 * Concrete invoice liquidation; all data and behavior come from the generic Liquidation base.
 */
namespace Pohoda.Core.DataModels.Liquidations
{
	public class InvoiceLiquidation : Liquidation<InvoiceLiquidation>
	{
		public InvoiceLiquidation() : base() { }
	}
}
