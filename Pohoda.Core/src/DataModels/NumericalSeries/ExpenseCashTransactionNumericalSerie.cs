/*
 * Numerical series that implements ICashTransactionNumericalSerie and adds no members to
 * NumericalSeriesBase.
 */
using Velsara.Common.Constants.Enums;

namespace Pohoda.Core.DataModels.NumericalSeries
{
    public class ExpenseCashTransactionNumericalSerie : NumericalSeriesBase, ICashTransactionNumericalSerie
    {
    }
}
