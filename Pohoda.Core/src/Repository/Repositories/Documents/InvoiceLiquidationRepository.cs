/*
 * Repository for IssuedInvoiceLiquidation rows; it declares no members and relies on
 * InvoiceLiquidationRepositoryBase.
 */
namespace Pohoda.Core.Repository.Repositories.Documents
{
    using Pohoda.Core.DataModels.Liquidations;
    using Pohoda.Core.DataTypes;
    using Pohoda.Core.Services.DatabaseServices;
    using MvvmCross;

    using SQLite;

    public class InvoiceLiquidationRepository : InvoiceLiquidationRepositoryBase<IssuedInvoiceLiquidation>
    {
    }
}
