/*
 * View model for one item of an advance invoice tax document. It locks significant fields of items
 * already transferred as Issued.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;

namespace Pohoda.Core.ViewModels.Documents.AdvanceInvoiceTaxDocuments
{
    public class AdvanceInvoiceTaxDocumentItemViewModel : DocumentItemViewModelBase<AdvanceInvoiceTaxDocument, AdvanceInvoiceTaxDocumentItem, AdvanceInvoiceTaxDocumentFactory>
    {
        #region Public properties

        public override bool CanEditSignificantProperties
        {
            get
            {
                // False when the base forbids editing, when Data is null, or when the item's
                // Transferred value is Issued.
                return base.CanEditSignificantProperties
                       && Data != null
                       && Data.Transferred.NotIn(AdvanceInvoiceTaxDocumentItemTransferTypeEnum.Issued);
            }
        }

        #endregion

        #region Protected methods

        public override async Task RaisePropertyChanged(PropertyChangedEventArgs e)
        {
            await base.RaisePropertyChanged(e);

            // CanEditSignificantProperties is derived from Data, so replacing Data raises it as
            // well.
            if (e.PropertyName.Equals(nameof(Data)))
            {
                await this.RaisePropertyChanged(nameof(CanEditSignificantProperties));
            }
        }

        #endregion
    }
}
