/*
 * Resolves the sharing service registered for the document's type and initializes it with the
 * document, so callers get a service that is ready to share.
 */
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Services.DocumentSharing;

public static class DocumentSharingServiceProvider
{
    public static async Task<IDocumentSharingService<TDocument>> CreateSharingService<TDocument>(TDocument document)
        where TDocument : IDocument
    {
        var documentSharingService = Mvx.IoCProvider.Resolve<IDocumentSharingService<TDocument>>();

        await documentSharingService.Initialize(document);

        return documentSharingService;
    }
}
