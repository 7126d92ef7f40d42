/*
 * Binds the issued invoice corrective tax document series model to its repository through the
 * corrective tax document series base class. Its only member overrides InvoiceType to return
 * IssuedInvoiceCorrectiveTaxDocument.
 */
using Velsara.Common.Constants.Enums;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.Repository.Repositories.NumericalSeries;

namespace Pohoda.Core.EntityService.Services.NumericalSeries
{
    public class IssuedInvoiceCorrectiveTaxDocumentNumericalSeriesService : IssuedInvoiceCorrectiveTaxDocumentNumericalSeriesServiceBase<IssuedInvoiceCorrectiveTaxDocumentNumericalSerie, IssuedInvoiceCorrectiveTaxDocumentNumericalSerieRepository>
    {
        public override InvoiceTypeEnum InvoiceType => InvoiceTypeEnum.IssuedInvoiceCorrectiveTaxDocument;
    }
}
