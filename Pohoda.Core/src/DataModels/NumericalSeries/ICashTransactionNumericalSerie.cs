namespace Pohoda.Core.DataModels.NumericalSeries
{
    /// <summary>
    /// Marks the numbering series of cash transactions, which are kept per cash register.
    /// </summary>
    public interface ICashTransactionNumericalSerie
    {
    }
}
