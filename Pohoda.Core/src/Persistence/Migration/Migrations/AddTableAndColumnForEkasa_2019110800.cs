/*
 * Prepares the schema for ekasa data by creating SaleVoucherEkasa and SaleVoucherItemEkasa and
 * adding link columns on SaleVoucher and SaleVoucherItem. It also adds EkasaReturnType to
 * ItemTemplate and EkasaGeneralPaymentTypeCode to PaymentType. ItemTemplate rows get 0 right away.
 * PaymentType codes are filled only under the Slovak locale, by copying matching general codes and
 * marking the rest 'other'.
 */
using Pohoda.Core.Util;
using Velsara.Common.Migration;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    /// <summary>
    /// Add table and column for ekasa
    /// </summary>
    [DatabaseMigration(version: 2019110800)]
    public class AddTableAndColumnForEkasa_2019110800 : DatabaseMigrationBase
    {
        /// <summary>
        /// Guid is the primary key and the only non-nullable column; every other column accepts
        /// null.
        /// </summary>
        private const string SaleVoucherEkasaTableScript = @"CREATE TABLE ""SaleVoucherEkasa"" (
""DocumentUuid"" varchar ,
""BusinessVerificationCode"" varchar ,
""PrintedByUserGuid"" varchar(36) ,
""PrintedByUserFullName"" varchar ,
""PrintedDate"" bigint ,
""Status"" integer ,
""DeviceType"" integer ,
""DeviceSerialNumber"" varchar ,
""ErrorCode"" integer ,
""ErrorMessage"" varchar ,
""Guid"" varchar(36) primary key not null )";

        private const string SaleVoucherItemEkasaTableScript = @"CREATE TABLE ""SaleVoucherItemEkasa"" (
""CanceledSaleVoucherNumber"" varchar ,
""ReturnType"" integer ,
""Guid"" varchar(36) primary key not null )";

        public override void Up()
        {
            CreateTableIfNotExists(nameof(SaleVoucherEkasa), SaleVoucherEkasaTableScript);
            CreateTableIfNotExists(nameof(SaleVoucherItemEkasa), SaleVoucherItemEkasaTableScript);

            // Both varchar(36) columns are added without a fill, so existing vouchers and items
            // start with null links.
            AddColumnIfNotExists(nameof(SaleVoucher), $"{nameof(SaleVoucher.EkasaGuid)}", "varchar(36)");
            AddColumnIfNotExists(nameof(SaleVoucherItem), $"{nameof(SaleVoucherItem.ItemEkasaGuid)}", "varchar(36)");

            // The column name is written as a literal, and the 0 fill runs only when the column is
            // added here.
            if (!ContainsColumn(nameof(ItemTemplate), $"EkasaReturnType"))
            {
                AddColumn(nameof(ItemTemplate), $"EkasaReturnType", "integer");
                
                Connection.Execute($"UPDATE {nameof(ItemTemplate)} SET EkasaReturnType = 0");
            }

            if (!ContainsColumn(nameof(PaymentType), nameof(PaymentType.EkasaGeneralPaymentTypeCode)))
            {
                AddColumnIfNotExists(nameof(PaymentType), nameof(PaymentType.EkasaGeneralPaymentTypeCode), "varchar");
                
                if (ApplicationLocale.IsSlovak)
                {
                    // Each of the four updates copies one GeneralPaymentTypeCode into
                    // EkasaGeneralPaymentTypeCode; rows with any other general code stay null at
                    // this point.
                    Connection.Execute($"UPDATE {nameof(PaymentType)} SET EkasaGeneralPaymentTypeCode = 'cash' WHERE GeneralPaymentTypeCode = 'cash'");
                    Connection.Execute($"UPDATE {nameof(PaymentType)} SET EkasaGeneralPaymentTypeCode = 'creditCard' WHERE GeneralPaymentTypeCode = 'creditCard'");
                    Connection.Execute($"UPDATE {nameof(PaymentType)} SET EkasaGeneralPaymentTypeCode = 'cheque' WHERE GeneralPaymentTypeCode = 'cheque'");
                    Connection.Execute($"UPDATE {nameof(PaymentType)} SET EkasaGeneralPaymentTypeCode = 'ticket' WHERE GeneralPaymentTypeCode = 'ticket'");
                    // This must run after the four copies, because only rows that are still null
                    // get 'other'. For example, a row whose GeneralPaymentTypeCode is 'delivery'
                    // ends up with 'other'.
                    Connection.Execute($"UPDATE {nameof(PaymentType)} SET EkasaGeneralPaymentTypeCode = 'other' WHERE EkasaGeneralPaymentTypeCode is null");
                }
            }
        }
    }
}
