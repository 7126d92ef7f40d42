/*
 * Numerical series for cash transactions, adding nothing to NumericalSeriesBase.
 */
namespace Pohoda.Core.DataModels.NumericalSeries
{
	public class CashTransactionNumericalSerie : NumericalSeriesBase
	{
		public CashTransactionNumericalSerie() { }
	}
}
