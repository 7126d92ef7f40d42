/*
 * Specializes the corrective tax document series base for its own series model and reports the
 * IssuedInvoiceCorrectiveTaxDocument invoice type through the overridden InvoiceType property.
 */
using Pohoda.Core.DataModels.NumericalSeries;
using Velsara.Common.Constants.Enums;

namespace Pohoda.Core.Repository.Repositories.NumericalSeries
{
	public class IssuedInvoiceCorrectiveTaxDocumentNumericalSerieRepository : IssuedInvoiceCorrectiveTaxDocumentNumericalSerieRepositoryBase<IssuedInvoiceCorrectiveTaxDocumentNumericalSerie>
	{
	    public override InvoiceTypeEnum InvoiceType => InvoiceTypeEnum.IssuedInvoiceCorrectiveTaxDocument;
	}
}
