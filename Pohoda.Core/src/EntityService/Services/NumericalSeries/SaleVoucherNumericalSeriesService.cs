/*
 * Keeps sale-voucher series of several voucher types in one repository and tells them apart by
 * SaleVoucherType, which GetSaleVoucherTypeByInvoiceType derives from the document type. That
 * derived type is stamped on each series before it is stored. It also limits the rows the replace
 * path deletes and filters the document-type listing, so replacing the series of one document type
 * leaves the series of the other types in place.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Extensions.Documents.SaleVouchers;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.EntityService.Services.NumericalSeries;
using static Pohoda.Core.Logging.LogProvider;
using Pohoda.Core.Repository.Repositories.NumericalSeries;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService.Services.NumericalSeries
{
    public class SaleVoucherNumericalSeriesService : NumericalSeriesServiceBase<SaleVoucherNumericalSerie, SaleVoucherNumericalSerieRepository>
    {
        protected override void AdditionalNumericalSeriesProcessing(DocumentTypeEnum documentType, SaleVoucherNumericalSerie numericalSeries)
        {
            base.AdditionalNumericalSeriesProcessing(documentType, numericalSeries);

            // Overwrites any SaleVoucherType the incoming series already had with the one derived
            // from the document type.
            numericalSeries.SaleVoucherType = SaleVoucherTypeExtensions.GetSaleVoucherTypeByInvoiceType(documentType);
        }

        /// <summary>
        /// The table holds the series of every voucher type, so only those of this document type go.
        /// </summary>
        protected override void DeleteAllNumericalSeries(DocumentTypeEnum documentType)
        {
            var saleVoucherType = SaleVoucherTypeExtensions.GetSaleVoucherTypeByInvoiceType(documentType);
            // The matching rows are read into a list first and then deleted together; an empty
            // match deletes nothing.
            Repository.DeleteEntities(Repository.GetQuery().Where(x => x.SaleVoucherType == saleVoucherType).ToList());
        }

        public override Task<List<SaleVoucherNumericalSerie>> GetAllEntitiesAsync(DocumentTypeEnum documentType, CancellationToken token = default)
        {
            var saleVoucherType = SaleVoucherTypeExtensions.GetSaleVoucherTypeByInvoiceType(documentType);

            return ExecuteAsync(() =>
            {
                // Returns an empty list when no series of this voucher type is stored.
                return Repository.GetQuery().Where(x => x.SaleVoucherType == saleVoucherType).ToList();
            }, token);
        }
    }
}
