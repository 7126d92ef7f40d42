/*
 * Note section of an advance invoice. HandleDataChange is overridden to do nothing, so parent data
 * changes are not acted on here.
 */
using static Pohoda.Core.ViewModels.Messaging.AppMessages;

namespace Pohoda.Core.ViewModels.Documents.AdvanceInvoice
{
    public class AdvanceInvoiceNoteChildViewModel : DocumentNoteChildViewModelBase<DataModels.Documents.AdvanceInvoice, DataModels.DocumentItems.AdvanceInvoiceItem, AdvanceInvoiceViewModel>
    {

        #region Public methods

        public override void HandleDataChange(ParentDataChanged message)
        {

        }

        #endregion
    }
}
