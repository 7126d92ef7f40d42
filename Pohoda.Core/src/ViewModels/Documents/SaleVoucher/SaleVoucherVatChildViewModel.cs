/*
 * Binds the generic VAT child view model base to the sale voucher document, item, parent view
 * model, numerical series, factory and item view model types, adding no members.
 */
namespace Pohoda.Core.ViewModels.Documents.SaleVoucher
{
    using Pohoda.Core.DataModels.Documents;
    using Pohoda.Core.DataModels.DocumentItems;
    using Pohoda.Core.DataFactory;
    using Pohoda.Core.Helpers;
    using Pohoda.Core.DataModels.NumericalSeries;

    public class SaleVoucherVatChildViewModel : DocumentVatChildViewModelBase<Pohoda.Core.DataModels.Documents.SaleVoucher, SaleVoucherItem, SaleVoucherViewModel, SaleVoucherNumericalSerie, SaleVoucherFactory, SaleVoucherItemViewModel>
    {
        /// <summary>
        /// Only chains to the parameterless base constructor, so any initialisation happens in the
        /// base class.
        /// </summary>
        public SaleVoucherVatChildViewModel() : base()
        {
        }
    }
}
