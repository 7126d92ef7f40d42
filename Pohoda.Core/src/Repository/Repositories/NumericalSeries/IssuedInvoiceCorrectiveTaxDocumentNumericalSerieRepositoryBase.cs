using System;
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.DataModels.NumericalSeries;
using Velsara.Common.Constants.Enums;

namespace Pohoda.Core.Repository.Repositories.NumericalSeries
{
    /// <summary>
    /// The corrective, credit and debit note series share one table; each repository sees only
    /// the rows of its own invoice type.
    /// </summary>
    public abstract class IssuedInvoiceCorrectiveTaxDocumentNumericalSerieRepositoryBase<TNumericalSerie> : NumericalSerieRepositoryBase<TNumericalSerie>
        where TNumericalSerie : IssuedInvoiceCorrectiveTaxDocumentNumericalSerieBase, new()
    {
        public abstract InvoiceTypeEnum InvoiceType { get; }

        public override List<TNumericalSerie> GetNumericalSeriesList(DocumentTypeEnum documentType, DateTime date, Guid? cashRegisterGuid)
        {
            var invoiceType = InvoiceType;
            return GetQuery()
                .Where(x => x.InvoiceType == invoiceType && x.ValidFrom <= date && x.ValidTo >= date && x.CashRegisterGuid == cashRegisterGuid)
                .ToList();
        }

        /// <summary>
        /// Removes only this invoice type's series, not the other kinds in the shared table.
        /// </summary>
        public override void DeleteAllEntities()
        {
            var invoiceType = InvoiceType;
            DeleteEntities(GetQuery().Where(x => x.InvoiceType == invoiceType).ToList());
        }
    }
}
