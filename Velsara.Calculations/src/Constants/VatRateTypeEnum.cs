namespace Velsara.Calculations.Constants
{
    /// <summary>
    /// Values are explicit; persisted or exchanged numbers must stay fixed, so append new kinds
    /// instead of renumbering.
    /// </summary>
    public enum VatRateTypeEnum
    {
        /// <summary>
        /// 0% VAT rate
        /// </summary>
        ZeroVatRate = 0,
        BasicVatRate = 1,
        FirstReducedVatRate = 2,
        SecondReducedVatRate = 3,
        /// <summary>
        /// Historical rates are kept as distinct kinds.
        /// </summary>
        HistoricalBasicVatRate = 4,
        HistoricalReducedVatRate = 5,
        /// <summary>
        /// not set VAT rate
        /// </summary>
        UnsetVatRate = 6,
    }
}
