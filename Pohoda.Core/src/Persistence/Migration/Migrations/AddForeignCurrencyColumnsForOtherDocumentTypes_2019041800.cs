/*
 * Gives AdvanceInvoice, ReceivedOrder and CashTransaction, plus their item tables,
 * foreign-currency columns, and AdvanceInvoice also gets RestToPayInForeignCurrency. Up first adds
 * the header and item columns through two helpers, then backfills old rows with one UPDATE per
 * table built by two SQL builders. The header UPDATE binds a currency GUID, chosen by
 * ApplicationLocale.IsCzech, to its ? placeholder. The column additions must come before the
 * updates, because the UPDATE statements write to those columns.
 */
using SQLite;
using Velsara.Common.Migration;
using System;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[DatabaseMigration(2019041800)]
	[ForceSyncFor("AdvanceInvoice", EntitySyncTypeEnum.DownloadChangedEntities)]
	[ForceSyncFor("ReceivedOrder", EntitySyncTypeEnum.DownloadChangedEntities)]
	[ForceSyncFor("CashTransaction", EntitySyncTypeEnum.DownloadChangedEntities)]
	public class AddForeignCurrencyColumnsForOtherDocumentTypes_2019041800 : DatabaseMigrationBase
	{
		/// <summary>
		/// These are the same GUID literals as eurGuid and czkGuid in
		/// AddTablesAndColumnsForForeignCurrency_2019022500, picked by the same IsCzech test.
		/// Backfilled documents therefore carry the GUID of the Currency row that migration inserts
		/// for the locale.
		/// </summary>
		private static readonly Guid EurGuid = Guid.Parse("bbf1593e-d2c7-4d31-9e48-083483caf9b3");
		private static readonly Guid CzkGuid = Guid.Parse("7a7d3fb8-00ae-4953-8386-bcc77450aa27");

		public override void Up()
		{
			//Document header

			AddDocumentForeignCurrencyColumnsForTable("AdvanceInvoice");
			AddColumnIfNotExists("AdvanceInvoice", "RestToPayInForeignCurrency", "float");

			AddDocumentForeignCurrencyColumnsForTable("ReceivedOrder");

			AddDocumentForeignCurrencyColumnsForTable("CashTransaction");

			//Document body

			AddDocumentItemForeignCurrencyColumnsForTable("AdvanceInvoiceItem");

			AddDocumentItemForeignCurrencyColumnsForTable("ReceivedOrderItem");

			AddDocumentItemForeignCurrencyColumnsForTable("CashTransactionItem");

			//Fill data for old documents

			Guid currencyGuid = Pohoda.Core.Util.ApplicationLocale.IsCzech ? CzkGuid : EurGuid;
			// The updates have no WHERE clause and no guard. Each run of Up gives every header row
			// the locale's currency GUID and copies home prices into the foreign columns of every
			// item row, overwriting whatever those columns held.
			Connection.Execute(CreateFillDocumentForeignCurrencyColumnsSql("AdvanceInvoice"), currencyGuid);
			Connection.Execute(CreateFillDocumentItemForeignCurrencyColumnsSql("AdvanceInvoiceItem"));

			Connection.Execute(CreateFillDocumentForeignCurrencyColumnsSql("ReceivedOrder"), currencyGuid);
			Connection.Execute(CreateFillDocumentItemForeignCurrencyColumnsSql("ReceivedOrderItem"));

			Connection.Execute(CreateFillDocumentForeignCurrencyColumnsSql("CashTransaction"), currencyGuid);
			Connection.Execute(CreateFillDocumentItemForeignCurrencyColumnsSql("CashTransactionItem"));
		}

		private void AddDocumentForeignCurrencyColumnsForTable(string tableName)
		{
			AddColumnIfNotExists(tableName, "TotalPriceWithoutRoundingInForeignCurrency", "float");
			AddColumnIfNotExists(tableName, "TotalPriceInForeignCurrency", "float");
			AddColumnIfNotExists(tableName, "ExchangeRate", "float");
			AddColumnIfNotExists(tableName, "ExchangeRateQuantity", "integer");
			AddColumnIfNotExists(tableName, "CurrencyGuid", "varchar(36)");
			AddColumnIfNotExists(tableName, "RoundingAmountInForeignCurrency", "float");
		}

		private void AddDocumentItemForeignCurrencyColumnsForTable(string tableName)
		{
			AddColumnIfNotExists(tableName, "UnitPriceInForeignCurrency", "float");
			AddColumnIfNotExists(tableName, "PriceInForeignCurrency", "float");
			AddColumnIfNotExists(tableName, "PriceVatInForeignCurrency", "float");
		}

		/// <summary>
		/// Worked example: TotalPriceWithVAT 121.00 and RoundingAmount 0.20 give
		/// TotalPriceWithoutRoundingInForeignCurrency 120.80. If either value is NULL, SQLite makes
		/// the difference NULL.
		/// </summary>
		private string CreateFillDocumentForeignCurrencyColumnsSql(string tableName)
		{
			return $@"
UPDATE {tableName}
SET TotalPriceInForeignCurrency = TotalPriceWithVAT,
    RoundingAmountInForeignCurrency = RoundingAmount,
    TotalPriceWithoutRoundingInForeignCurrency = TotalPriceWithVAT - RoundingAmount,
    CurrencyGuid = ?";
		}

		/// <summary>
		/// Item prices are copied one to one, with no exchange rate applied.
		/// </summary>
		private string CreateFillDocumentItemForeignCurrencyColumnsSql(string tableName)
		{
			return $@"
UPDATE {tableName}
SET UnitPriceInForeignCurrency = UnitPrice,
    PriceInForeignCurrency = Price,
    PriceVatInForeignCurrency = PriceVAT";
		}
	}
}
