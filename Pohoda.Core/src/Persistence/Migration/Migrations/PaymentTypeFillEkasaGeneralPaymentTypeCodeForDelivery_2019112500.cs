/*
 * Under the Slovak locale only, changes one PaymentType's EkasaGeneralPaymentTypeCode from 'other'
 * to 'cash'.
 */
using Pohoda.Core.Util;
using SQLite;
using Velsara.Common.Migration;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    /// <summary>
    /// Payment type fill ekasa general payment type code for delivery
    /// </summary>
    [DatabaseMigration(version: 2019112500)]
    public class PaymentTypeFillEkasaGeneralPaymentTypeCodeForDelivery_2019112500 : DatabaseMigrationBase
    {
        public override void Up()
        {
            if (ApplicationLocale.IsSlovak)
            {
                // A row changes only when its code is 'other', its GeneralPaymentTypeCode is
                // 'delivery' and its Guid equals Company.DefaultPaymentTypeForSaleVoucherGuid. The
                // scalar subquery uses the first Company row; with no Company row it yields null,
                // so nothing matches.
                Connection.Execute($"UPDATE {nameof(PaymentType)} SET {nameof(PaymentType.EkasaGeneralPaymentTypeCode)} = 'cash' WHERE PaymentType.{nameof(PaymentType.EkasaGeneralPaymentTypeCode)} = 'other' " +
                                   $"AND PaymentType.{nameof(PaymentType.GeneralPaymentTypeCode)} = 'delivery' AND PaymentType.{nameof(PaymentType.Guid)} = (SELECT Company.{nameof(Company.DefaultPaymentTypeForSaleVoucherGuid)} FROM Company);");
            }
        }
    }
}
