/*
 * Service contract for sending EET documents and printing them, alone or combined.
 */
using Pohoda.Core.Eet;
using Pohoda.Core.ViewModels.Documents;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.ViewModelServices.Eet
{
    public interface IEetViewModelService<TEetDocument> : ISyncableEntityViewModelService
                    where TEetDocument : IEetDocument
    {
        Task<TEetDocument> SendToEet(TEetDocument document);
        Task PrintEetDocument(TEetDocument document);
        /// <summary>
        /// Like SendToEet it returns a document, whereas PrintEetDocument returns only a Task.
        /// </summary>
        Task<TEetDocument> SendToEetAndPrint(TEetDocument document);
    }
}
