/*
 * Picks numerical series for sale vouchers. The document type is first mapped to a sale voucher
 * type. Then the series of that type whose validity range covers the date are read, either the
 * first match or all of them.
 */
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions.Documents.SaleVouchers;
using Pohoda.Core.DataModels.NumericalSeries;
using Velsara.Common.Constants.Enums;
using DocumentTypeEnum = Velsara.Common.Constants.Enums.DocumentTypeEnum;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pohoda.Core.Repository.Repositories.NumericalSeries
{
    public class SaleVoucherNumericalSerieRepository : NumericalSerieRepositoryBase<SaleVoucherNumericalSerie>
    {

        public override SaleVoucherNumericalSerie FindNumericalSeries(DocumentTypeEnum documentType, DateTime date, Guid? cashRegisterGuid)
        {
            SaleVoucherType saleVoucherType = documentType.GetSaleVoucherTypeByInvoiceType(); 
            // Both bounds are inclusive and compare full DateTime values. So a date equal to
            // ValidTo passes, but a later time on the same day fails when ValidTo holds midnight.
            // With no match the result is null.
            return GetQuery()
                .FirstOrDefault(x => x.ValidFrom <= date && x.ValidTo >= date && x.SaleVoucherType == saleVoucherType);
        }

        public override List<SaleVoucherNumericalSerie> GetNumericalSeriesList(DocumentTypeEnum documentType, DateTime date, Guid? cashRegisterGuid)
        {
            SaleVoucherType saleVoucherType = documentType.GetSaleVoucherTypeByInvoiceType();
            return GetQuery()
                .Where(x => x.ValidFrom <= date && x.ValidTo >= date && x.SaleVoucherType == saleVoucherType)
                .ToList();
        }
    }
}
