/*
 * A syncable document detail view model that is navigated to with a NavigationParentItemDetail. It
 * exposes the document, item template and new item commands, and the selected page index.
 */
using System.Windows.Input;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Core.ViewModels.Documents
{
    public interface IDocumentViewModel : ISyncableDetailViewModel, IMvxViewModel<NavigationParentItemDetail>
    {
        IDocument Data { get; set; }

        ICommand PickItemTemplateCommamd { get; }

        ICommand NewItemCommand { get; }
        
        int SelectedPage { get; set; }
    }
}
