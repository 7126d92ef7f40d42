/*
 * Creates the Currency, CurrencyExchangeRateItem and ExchangeRateSet tables. It adds currency and
 * exchange-rate columns to Invoice, InvoiceItem, BusinessPartner, PaymentType, CashRegister and
 * BankAccount, replaces SellingPrice.Currency with CurrencyGuid, and indexes the lookup columns.
 * It then inserts one Currency row chosen by ApplicationLocale.IsCzech and stamps that row's GUID
 * on every Invoice, copying home totals and item prices into the new foreign-currency columns.
 * Tables and columns must exist before the INSERT and UPDATE statements that write to them run.
 */
using SQLite;
using Velsara.Common.Migration;
using System;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[DatabaseMigration(2019022500)]
	[ForceSyncFor("Invoice", EntitySyncTypeEnum.DownloadChangedEntities)]
	public class AddTablesAndColumnsForForeignCurrency_2019022500 : DatabaseMigrationBase
	{
		/// <summary>
		/// These are fixed primary keys for the two possible seeded Currency rows, and only the one
		/// picked by locale is inserted.
		/// </summary>
		private readonly Guid eurGuid = Guid.Parse("bbf1593e-d2c7-4d31-9e48-083483caf9b3");
		private readonly Guid czkGuid = Guid.Parse("7a7d3fb8-00ae-4953-8386-bcc77450aa27");

		private const string CurrencyCreateTableScript =
			"CREATE TABLE \"Currency\" (\r\n"
			+ "\"Code\" varchar ,\r\n"
			+ "\"Name\" varchar ,\r\n"
			+ "\"Symbol\" varchar ,\r\n"
			+ "\"Guid\" varchar(36) primary key not null )";

		/// <summary>
		/// Each rate row carries ExchangeRateSetGuid and CurrencyGuid, both indexed in Up, plus an
		/// integer Quantity next to the float ExchangeRate.
		/// </summary>
		private const string CurrencyExchangeRateItemCreateTableScript =
			"CREATE TABLE \"CurrencyExchangeRateItem\" (\r\n"
			+ "\"ExchangeRateSetGuid\" varchar(36) ,\r\n"
			+ "\"CurrencyGuid\" varchar(36) ,\r\n"
			+ "\"Quantity\" integer ,\r\n"
			+ "\"ExchangeRate\" float ,\r\n"
			+ "\"Guid\" varchar(36) primary key not null )";

		private const string ExchangeRateSetCreateTableScript =
			"CREATE TABLE \"ExchangeRateSet\" (\r\n"
			+ "\"Date\" bigint ,\r\n"
			+ "\"Guid\" varchar(36) primary key not null )";

		/// <summary>
		/// Up binds the locale's GUID to the ? placeholder. The values are written in double
		/// quotes, which SQLite reads as string literals as long as no column has that name.
		/// </summary>
		private const string CurrencyTableAddCzechDefaultData = "INSERT INTO Currency(Guid, Symbol, Code, Name) VALUES (?, \"Kč\", \"CZK\", \"Česká koruna\")";

		private const string CurrencyTableAddSlovakDefaultData = "INSERT INTO Currency(Guid, Symbol, Code, Name) VALUES (?, \"€\", \"EUR\", \"Euro\")";

		/// <summary>
		/// Uses the same arithmetic as the builder in
		/// AddForeignCurrencyColumnsForOtherDocumentTypes_2019041800. For example,
		/// TotalPriceWithVAT 50.00 with RoundingAmount -0.30 gives 50.30 without rounding.
		/// </summary>
		private const string UpdateInvoiceTable = "UPDATE Invoice SET TotalPriceInForeignCurrency = TotalPriceWithVAT, RoundingAmountInForeignCurrency = RoundingAmount, " +
			"TotalPriceWithoutRoundingInForeignCurrency = TotalPriceWithVAT - RoundingAmount, CurrencyGuid = ?";

		private const string UpdateInvoiceItemTable = "UPDATE InvoiceItem SET UnitPriceInForeignCurrency = UnitPrice, PriceInForeignCurrency = Price, PriceVatInForeignCurrency = PriceVAT";

		public override void Up()
		{
			CreateTableIfNotExists("Currency", CurrencyCreateTableScript);
			CreateTableIfNotExists("CurrencyExchangeRateItem", CurrencyExchangeRateItemCreateTableScript);
			CreateTableIfNotExists("ExchangeRateSet", ExchangeRateSetCreateTableScript);

			//Invoice
			AddColumnIfNotExists("Invoice", "TotalPriceWithoutRoundingInForeignCurrency", "float");
			AddColumnIfNotExists("Invoice", "TotalPriceInForeignCurrency", "float");
			AddColumnIfNotExists("Invoice", "ExchangeRate", "float");
			AddColumnIfNotExists("Invoice", "ExchangeRateQuantity", "integer");
			AddColumnIfNotExists("Invoice", "CurrencyGuid", "varchar(36)");
			AddColumnIfNotExists("Invoice", "RoundingAmountInForeignCurrency", "float");
			AddColumnIfNotExists("Invoice", "RestToPayInForeignCurrency", "float");

			//InvoiceItem
			AddColumnIfNotExists("InvoiceItem", "UnitPriceInForeignCurrency", "float");
			AddColumnIfNotExists("InvoiceItem", "PriceInForeignCurrency", "float");
			AddColumnIfNotExists("InvoiceItem", "PriceVatInForeignCurrency", "float");

			//BusinessPartner
			AddColumnIfNotExists("BusinessPartner", "CurrencyGuid", "varchar(36)");

			//PaymentType
			AddColumnIfNotExists("PaymentType", "CurrencyGuid", "varchar(36)");
			AddColumnIfNotExists("PaymentType", "Quantity", "integer");
			AddColumnIfNotExists("PaymentType", "ExchangeRate", "float");

			//CashRegister
			AddColumnIfNotExists("CashRegister", "CurrencyGuid", "varchar(36)");
			AddColumnIfNotExists("CashRegister", "IsExchangeRateFixed", "integer");

			//BankAccount
			AddColumnIfNotExists("BankAccount", "CurrencyGuid", "varchar(36)");
			AddColumnIfNotExists("BankAccount", "IsExchangeRateFixed", "integer");

			// The old Currency column is dropped only when present. Its CurrencyGuid replacement
			// is added afterwards, and no data is carried over.
			if (ContainsColumn("SellingPrice", "Currency"))
			{
				DropColumns("SellingPrice", "Currency");
			}

			AddColumnIfNotExists("SellingPrice", "CurrencyGuid", "varchar(36)");

			//Indexes

			CreateIndexIfNotExists("CurrencyExchangeRateItem", "ExchangeRateSetGuid", false);
			CreateIndexIfNotExists("CurrencyExchangeRateItem", "CurrencyGuid", false);

			CreateIndexIfNotExists("ExchangeRateSet", "Date", false);

			//Default data

			Guid currencyGuid = Pohoda.Core.Util.ApplicationLocale.IsCzech ? czkGuid : eurGuid;
			// The symbol, code and name come from the constant picked by the same IsCzech test as
			// the GUID, so the inserted row's GUID and its data always belong together.
			var currencyTableAddDefaultData = Pohoda.Core.Util.ApplicationLocale.IsCzech ? CurrencyTableAddCzechDefaultData : CurrencyTableAddSlovakDefaultData;
			Connection.Execute(currencyTableAddDefaultData, currencyGuid);

			//Fill data for old documents

			Connection.Execute(UpdateInvoiceTable, currencyGuid);
			// Runs after the INSERT, so every Invoice points at the Currency row just created, and
			// items take their home prices unchanged.
			Connection.Execute(UpdateInvoiceItemTable);
		}
	}
}
