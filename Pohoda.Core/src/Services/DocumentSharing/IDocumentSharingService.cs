/*
 * Shares a document's default report. Initialize is the only member that takes the document, and
 * ShareDefaultDocumentReport takes only the share type and an optional culture.
 */
using System.Globalization;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.Services.FileSharing;
using Velsara.Common.Util;

namespace Pohoda.Core.Services.DocumentSharing
{
    public interface IDocumentSharingService<TDocument> where TDocument : IDocument
    {
        Task Initialize(TDocument document);

        Task<CommonOperationResult> ShareDefaultDocumentReport(FileShareTypeEnum shareType, CultureInfo cultureInfo = null);
    }
}
