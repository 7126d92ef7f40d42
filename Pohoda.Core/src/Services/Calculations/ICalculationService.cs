using Velsara.Calculations.VatCalculation.DataModels;

namespace Pohoda.Core.Services.Calculations
{
    //Reason for calculation
    public enum DocumentCalculationReason
    {
        /// <summary>
        /// Unspecified is the default for calculations with no specific trigger.
        /// </summary>
        Unspecified = 0,

        PaymentsChanged = 1
    }

    public interface ICalculationService
    {
        /// <summary>
        /// Fills values which are used to determine vat calculation method also called roundingRules
        /// </summary>
        /// <param name="info">Information for determination vat calculation method</param>
        void InitializeVatCalculationMethodDeterminingInfo(VatCalculationMethodDeterminingInfo info);

        /// <summary>
        /// Sets the reason applied to following calculations; call before calculating.
        /// </summary>
        void InitializeDocumentCalculationReason(DocumentCalculationReason reason);

    }
}
