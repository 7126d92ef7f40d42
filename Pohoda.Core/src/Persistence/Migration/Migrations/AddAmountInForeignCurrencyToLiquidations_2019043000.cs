/*
 * Adds an AmountInForeignCurrency float column to InvoiceLiquidation and
 * AdvanceInvoiceLiquidation. Only in the run that adds the column, it copies each row's Amount
 * into the new column, so existing liquidations start with equal home and foreign amounts.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[DatabaseMigration(2019043000)]
	public class AddAmountInForeignCurrencyToLiquidations_2019043000 : DatabaseMigrationBase
	{
		public override void Up()
		{
			if (!ContainsColumn("InvoiceLiquidation", "AmountInForeignCurrency"))
			{
				AddColumn("InvoiceLiquidation", "AmountInForeignCurrency", "float");

				//For old documents
				SetAmountInForeignCurrencyToValueOfAmountInHomeCurrency("InvoiceLiquidation");
			}

			if (!ContainsColumn("AdvanceInvoiceLiquidation", "AmountInForeignCurrency"))
			{
				AddColumnIfNotExists("AdvanceInvoiceLiquidation", "AmountInForeignCurrency", "float");

				SetAmountInForeignCurrencyToValueOfAmountInHomeCurrency("AdvanceInvoiceLiquidation");
			}
		}

		private void SetAmountInForeignCurrencyToValueOfAmountInHomeCurrency(string tableName)
		{
			// There is no WHERE clause, so every row of the named table gets its Amount copied,
			// NULL values included.
			Connection.Execute($"UPDATE {tableName} SET AmountInForeignCurrency = Amount");
		}
	}
}
