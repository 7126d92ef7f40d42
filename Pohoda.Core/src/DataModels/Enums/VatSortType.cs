namespace Pohoda.Core.DataModels.Enums
{
    /// <summary>
    /// Values are stored numbers, so the order must stay as it is.
    /// </summary>
    public enum VatSortType
    {
        /// <summary>
        /// nulová DPH
        /// </summary>
        ZeroVatRate = 0,
        /// <summary>
        /// Základní sazba - rozpiska
        /// </summary>
        BaseVatRate = 1,

        /// <summary>
        /// Snížená sazba
        /// </summary>
        CutVatRate = 2,
        /// <summary>
        /// Snížená sazba 2
        /// </summary>
        CutVatRate2 = 3,
        /// <summary>
        /// Druhá snížená sazba
        /// </summary>
        SuperCutVatRate = 4,
        /// <summary>
        /// Parkovací dům (pouze pokud je povolen PhaseMPZU)
        /// </summary>
        ParkingVatRate = 5,
        /// <summary>
        /// Nestanovena
        /// </summary>
        UnsetVatRate = 6
    }
}
