/*
 * Reads payment dates of advance invoices from their liquidation rows with one raw SQL query. The
 * table name is resolved through the MvvmCross IoC container.
 */
namespace Pohoda.Core.Repository.Repositories.Documents
{
    using System;
    using System.Collections.Generic;
    using MvvmCross;
    using Pohoda.Core.DataModels.Liquidations;
    using Pohoda.Core.DataTypes;
    using Pohoda.Core.Services.DatabaseServices;
    using SQLite;

    public class AdvanceInvoiceLiquidationRepository : LiquidationRepositoryBase<AdvanceInvoiceLiquidation>
    {
        public List<AdvanceInvoicePaymentDateInfo> GetAdvanceInvoicePaymentDateAllAtOnce(
            IEnumerable<Guid> advanceInvoiceIds)
        {
            string tableName = Mvx.IoCProvider.Resolve<IDatabaseTableNameProvider>().GetTableName<AdvanceInvoiceLiquidation>();
            // All ids go into one IN list, and each liquidation gives one row, so an advance
            // invoice with three liquidations yields three entries. The aliases match the
            // AdvanceInvoicePaymentDateInfo properties.
            string sqlExpression = $@"SELECT InvoiceGuid AS AdvanceInvoiceGuid, Date AS Date FROM {tableName} WHERE InvoiceGuid IN ({GetCommaSeparatedQuotedGuidListQueryString(advanceInvoiceIds)})";
            return GetConnection().Query<AdvanceInvoicePaymentDateInfo>(sqlExpression);
        }
    }
}
