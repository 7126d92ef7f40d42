/*
 * Numerical series that implements ICashTransactionNumericalSerie and adds no members to
 * NumericalSeriesBase.
 */
namespace Pohoda.Core.DataModels.NumericalSeries
{
    public class ReceiptCashTransactionNumericalSerie : NumericalSeriesBase, ICashTransactionNumericalSerie
    {
    }
}
