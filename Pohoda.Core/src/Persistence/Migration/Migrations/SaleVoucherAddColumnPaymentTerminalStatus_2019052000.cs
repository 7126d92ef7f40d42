/*
 * Adds an integer PaymentTerminalStatus column to SaleVoucher when it is missing, without
 * backfilling existing rows. The EetDocumentInfo view built by
 * RecreateEetDocumentInfoViewAddColumnPaymentTerminalStatus_2019052100 reads this column.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[DatabaseMigration(2019052000)]
	public class SaleVoucherAddColumnPaymentTerminalStatus_2019052000 : DatabaseMigrationBase
	{
		public override void Up()
		{
			AddColumnIfNotExists("SaleVoucher", "PaymentTerminalStatus", "integer");
		}
	}
}
