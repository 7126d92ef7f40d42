/*
 * Shares the corrective tax document series base with its siblings and differs from them only by
 * reporting the IssuedInvoiceCreditNote invoice type for credit note series.
 */
using Pohoda.Core.DataModels.NumericalSeries;
using Velsara.Common.Constants.Enums;

namespace Pohoda.Core.Repository.Repositories.NumericalSeries
{
	public class IssuedInvoiceCreditNoteNumericalSerieRepository : IssuedInvoiceCorrectiveTaxDocumentNumericalSerieRepositoryBase<IssuedInvoiceCreditNoteNumericalSerie>
	{
        public override InvoiceTypeEnum InvoiceType => InvoiceTypeEnum.IssuedInvoiceCreditNote;
    }
}
