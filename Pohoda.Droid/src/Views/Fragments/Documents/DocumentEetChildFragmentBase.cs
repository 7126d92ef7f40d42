/*
 * Generic base fragment for the EET tab of a document's edit screen. It is limited to documents
 * that implement IEetDocument and to parent view models that implement IEetDocumentViewModel. It
 * supplies the EET tab layout and refreshes the tab's view model on every resume, so the tab shows
 * current values each time it returns to the foreground.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.Eet;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Droid.Views.Fragments.Documents
{
    // Base Fragment pro Eet Záložky na doklad (příjemky nemají)
    public class DocumentEetChildFragmentBase<TDocument, TDocumentEetViewModel, TDocumentViewModel>
        : EntityEditableChildTabFragmentBase<TDocument, TDocumentEetViewModel, TDocumentViewModel, NavigationParentItemDetail>
        where TDocument : DataMemberWithGuid, IEetDocument, new()
        where TDocumentEetViewModel : DocumentEetChildViewModelBase<TDocumentViewModel>
        where TDocumentViewModel : Core.ViewModels.EntityViewModelBase<TDocument, NavigationParentItemDetail>, IEetDocumentViewModel
    {
        protected override int LayoutId => Resource.Layout.fragment_document_main_focused_eet;

        public override void OnResume()
        {
            base.OnResume();

            ViewModel?.Refresh();
        }
    }
}
