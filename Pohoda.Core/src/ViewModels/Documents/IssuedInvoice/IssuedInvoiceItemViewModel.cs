/*
 * Item view model for issued invoices that blocks edits of significant properties on items
 * transferred as liquidation from an advance invoice or its tax document, and re-raises that flag
 * when Data is replaced.
 */
using System.Threading.Tasks;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Documents;
using Velsara.Common.Extensions;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoice
{
    public class IssuedInvoiceItemViewModel : DocumentItemViewModelBase<DataModels.Documents.IssuedInvoice, IssuedInvoiceItem, DataFactory.IssuedInvoiceFactory>
    {
        /// <summary>
        /// A null Data gives false, so nothing significant is editable before an item is loaded.
        /// </summary>
        public override bool CanEditSignificantProperties => base.CanEditSignificantProperties && Data != null &&
                                                             Data.Transferred.NotIn(TransferTypeEnum.LiquidationFromAdvanceInvoice,
                                                                 TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument);

        public override async Task RaisePropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            await base.RaisePropertyChanged(e);
            // The flag depends on Data, so replacing Data must refresh bindings that show
            // editability.
            if (e.PropertyName.Equals(nameof(Data)))
            {
                await this.RaisePropertyChanged(() => CanEditSignificantProperties);
            }
        }
    }
}
