/*
 * Serves issued-invoice credit-note series. Through the corrective-tax-document base, every series
 * it stores is stamped with IssuedInvoiceCreditNote, and only series with that invoice type are
 * listed by the document-type GetAllEntitiesAsync.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.EntityService.Services.NumericalSeries;
using static Pohoda.Core.Logging.LogProvider;
using Pohoda.Core.Repository.Repositories.NumericalSeries;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.EntityService.Services.NumericalSeries
{
    public class IssuedInvoiceCreditNoteNumericalSeriesService : IssuedInvoiceCorrectiveTaxDocumentNumericalSeriesServiceBase<IssuedInvoiceCreditNoteNumericalSerie, IssuedInvoiceCreditNoteNumericalSerieRepository>
    {
        public override InvoiceTypeEnum InvoiceType => InvoiceTypeEnum.IssuedInvoiceCreditNote;
    }
}
