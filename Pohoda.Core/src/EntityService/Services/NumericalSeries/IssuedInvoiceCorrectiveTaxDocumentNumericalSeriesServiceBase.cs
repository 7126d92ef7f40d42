/*
 * Shares one behaviour among numerical-series services whose series are told apart by invoice
 * type. Each subclass supplies InvoiceType. That value is stamped onto every series before it is
 * stored, and the document-type overload of GetAllEntitiesAsync returns only the series that carry
 * it.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.EntityService.Services.NumericalSeries;
using static Pohoda.Core.Logging.LogProvider;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Repository.Repositories.NumericalSeries;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using SQLite;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService.Services.NumericalSeries
{
    public abstract class IssuedInvoiceCorrectiveTaxDocumentNumericalSeriesServiceBase<TNumericalSerie, TNumericalSerieRepository>
        : NumericalSeriesServiceBase<TNumericalSerie, TNumericalSerieRepository>
        where TNumericalSerie : IssuedInvoiceCorrectiveTaxDocumentNumericalSerieBase, new()
        where TNumericalSerieRepository : NumericalSerieRepositoryBase<TNumericalSerie>
    {
        public abstract InvoiceTypeEnum InvoiceType { get; }

        protected override void AdditionalNumericalSeriesProcessing(DocumentTypeEnum documentType, TNumericalSerie numericalSeries)
        {
            base.AdditionalNumericalSeriesProcessing(documentType, numericalSeries);

            // Runs after the base step, so the invoice type set here is the value that the
            // insert-or-update and replace paths write.
            numericalSeries.InvoiceType = InvoiceType;
        }

        public override Task<List<TNumericalSerie>> GetAllEntitiesAsync(DocumentTypeEnum documentType, CancellationToken token = default)
        {
            return ExecuteAsync(() =>
            {
                // Filters by this service's InvoiceType alone; the documentType argument plays no
                // part in this query.
                return Repository.GetQuery().Where(x => x.InvoiceType == InvoiceType).ToList();
            }, token);
        }
    }
}
