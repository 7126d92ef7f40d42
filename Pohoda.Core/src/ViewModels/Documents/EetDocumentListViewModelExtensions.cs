/*
 * Extension methods let an EET document list send or print a document through the EET view-model
 * service resolved for that document type. Each call runs inside DoWithViewModel, which binds the
 * service to the calling list until the awaited operation completes and the scope is disposed.
 */
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.Eet;
using Pohoda.Core.EntityService;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.Services.ViewModelServices.Eet;

namespace Pohoda.Core.ViewModels.Documents
{

    public static class EetDocumentListViewModelExtensions
    {
        public static async Task SendToEetWithEetViewModelService<TEetDocument>(this IEetDocumentListViewModel viewModel, TEetDocument document) where TEetDocument : class, IEetDocument, new()
        {
            var eetViewModelService = Mvx.IoCProvider.Resolve<IEetViewModelService<TEetDocument>>();
            using (eetViewModelService.DoWithViewModel(viewModel))
            {
                await eetViewModelService.SendToEet(document);
            }
        }

        public static async Task PrintDocumentWithEetViewModelService<TEetDocument>(this IEetDocumentListViewModel viewModel, TEetDocument document) where TEetDocument : class, IEetDocument, new()
        {
            var eetViewModelService = Mvx.IoCProvider.Resolve<IEetViewModelService<TEetDocument>>();
            using (eetViewModelService.DoWithViewModel(viewModel))
            {
                await Mvx.IoCProvider.Resolve<IEetViewModelService<TEetDocument>>().PrintEetDocument(document);
            }
        }
    }
}
