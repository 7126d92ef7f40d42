/*
 * Numerical series for invoices, adding nothing to NumericalSeriesBase.
 */
namespace Pohoda.Core.DataModels.NumericalSeries
{
	public class InvoiceNumericalSerie : NumericalSeriesBase
	{
		public InvoiceNumericalSerie() { }
	}
}
