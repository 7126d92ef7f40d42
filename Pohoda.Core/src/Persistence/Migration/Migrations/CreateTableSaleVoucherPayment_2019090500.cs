/*
 * Creates the SaleVoucherPayment table with an index on SaleVoucherGuid, then copies the payment
 * data held on SaleVoucher rows into it. Each voucher with a non-null PaymentTypeGuid becomes one
 * payment row, read through the private SaleVoucherSql projection and written with a bound INSERT.
 * Vouchers without a payment type get no row. The SaleVoucher columns read here are the ones
 * DeleteSaleVoucherPaymentRelatedColumns_2019090900 drops.
 */
using System;
using SQLite;
using Velsara.Common.Migration;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    /// <summary>
    /// Create table SaleVoucherPayment
    /// </summary>
    [DatabaseMigration(version: 2019090500)]
    public class CreateTableSaleVoucherPayment_2019090500 : DatabaseMigrationBase
    {
        // string could be check by entity class SaleVoucherPayment
        private const string CreateSaleVoucherPaymentTableScript = @"CREATE TABLE ""SaleVoucherPayment"" (
""PaymentTypeGuid"" varchar(36) ,
""SaleVoucherGuid"" varchar(36) ,
""ExchangeRate"" float ,
""ExchangeRateQuantity"" integer ,
""ReceivedAmount"" float ,
""ReceivedAmountInHomeCurrency"" float ,
""Note"" varchar ,
""PaymentTerminalStatus"" integer ,
""VariableSymbol"" varchar ,
""Order"" integer ,
""BankAccountGuid"" varchar(36) ,
""Guid"" varchar(36) primary key not null )";

        /// <summary>
        /// TableAttribute maps this projection to the SaleVoucher table, so Query fills its
        /// properties from the selected columns of the same names.
        /// </summary>
        [TableAttribute(nameof(SaleVoucher))]
        private class SaleVoucherSql
        {
            public Guid Guid { get; set; }
            public Guid? BankAccountGuid { get; set; }
            public Guid? PaymentTypeGuid { get; set; }
            public int PaymentTerminalStatus { get; set; }
            public string Note { get; set; }
            public decimal TotalPriceWithVAT { get; set; }
        }

        public override void Up()
        {
            string tableName = nameof(SaleVoucherPayment);

            CreateTableIfNotExists(tableName, CreateSaleVoucherPaymentTableScript);

            CreateIndexIfNotExists(tableName, "SaleVoucherGuid");

            var selectQuery = $"SELECT Guid,BankAccountGuid,PaymentTypeGuid," +
                              $"PaymentTerminalStatus,{nameof(SaleVoucher.Note)},{nameof(SaleVoucher.TotalPriceWithVAT)} " +
                              $"FROM {nameof(SaleVoucher)} WHERE PaymentTypeGuid IS NOT NULL";

            foreach (var saleVoucherSql in Connection.Query<SaleVoucherSql>(selectQuery))
            {
                // Order is quoted because it is an SQL keyword.
                var insertQuery = $@"INSERT INTO {tableName}(Guid,BankAccountGuid,""Order"", VariableSymbol,PaymentTerminalStatus,Note,ReceivedAmountInHomeCurrency,ReceivedAmount,ExchangeRateQuantity,ExchangeRate,SaleVoucherGuid,PaymentTypeGuid) VALUES ($guid,$bankAccountGuid,$order,$variableSymbol,$paymentTerminalStatus,$note,$receivedAmountInHomeCurrency,$receivedAmount,$exchangeRateQuantity,$exchangeRate,$saleVoucherGuid,$paymentTypeGuid);";

                var command = Connection.CreateCommand(insertQuery);
                command.Bind("$guid", Guid.NewGuid());
                command.Bind("$bankAccountGuid", saleVoucherSql.BankAccountGuid);
                // Each voucher yields a single payment, so its order is 1; the variable symbol and
                // exchange rate fields stay null.
                command.Bind("$order", 1);
                command.Bind("$variableSymbol", null);
                command.Bind("$paymentTerminalStatus", saleVoucherSql.PaymentTerminalStatus);
                command.Bind("$note", saleVoucherSql.Note);
                // Both amounts take the voucher total. For example, a total of 250 gives
                // ReceivedAmount 250 and ReceivedAmountInHomeCurrency 250.
                command.Bind("$receivedAmountInHomeCurrency", saleVoucherSql.TotalPriceWithVAT);
                command.Bind("$receivedAmount", saleVoucherSql.TotalPriceWithVAT);
                command.Bind("$exchangeRateQuantity", null);
                command.Bind("$exchangeRate", null);
                // Links the payment to its voucher, while $guid above gets a fresh Guid for each
                // payment row.
                command.Bind("$saleVoucherGuid", saleVoucherSql.Guid);
                command.Bind("$paymentTypeGuid", saleVoucherSql.PaymentTypeGuid);
                command.ExecuteNonQuery();
            }
        }
    }
}
