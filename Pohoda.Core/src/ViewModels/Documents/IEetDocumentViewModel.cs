/*
 * Exposes what an EET document detail view needs: its data, paging, busy state and edit
 * permissions.
 */
using Pohoda.Core.Eet;
using Pohoda.Core.Services.ViewModelServices.Eet;
using Pohoda.Core.ViewModels.Messaging;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Pohoda.Core.ViewModels.Documents
{
    public interface IEetDocumentViewModel : IDocumentViewModel, ISyncableDetailViewModel
    {
        /// <summary>
        /// The new modifier hides a same-named inherited member, narrowing its type to
        /// IEetDocument.
        /// </summary>
        new IEetDocument Data { get; set; }
        int SelectedPage { get; }
        bool IsBusy { get; }
        bool CanEditPropertiesAffectingEetData { get; }
        int EetPageIndex { get; }
        /// <summary>
        /// CallerMemberName fills whichProperty with the calling member's name when the argument is
        /// omitted.
        /// </summary>
        Task RaisePropertyChanged([CallerMemberName] string whichProperty = "");
    }
}
