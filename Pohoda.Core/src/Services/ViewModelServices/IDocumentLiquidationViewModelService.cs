using System;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Services.ViewModelServices
{
    /// <summary>
    /// Contravariant in TLiquidation, so a service for a base liquidation type also serves derived
    /// types.
    /// </summary>
    public interface IDocumentLiquidationViewModelService<in TLiquidation>
        where TLiquidation : ILiquidation, new()
    {
        /// <summary>
        /// Informuje uživatele o tom, že modifikuje již částečně uhrazenou zálohu, jehož load je omezován pracovákem
        /// </summary>
        Task ShowLiquidationModificationInfoAlertWhenDemandForPaymentExists(TLiquidation liquidation, bool isDeleting);

        /// <summary>
        /// Informuje uživatele o tom, že modifikuje již částečně uhrazenou zálohu, jehož load je omezován pracovákem
        /// </summary>
        Task ShowLiquidationModificationInfoAlertWhenDemandForPaymentExists(Guid documentWithLiquidationId);
    }
}
