/*
 * Writes a document's ISDOC form to the share directory and returns the file path with a content
 * type. The file name joins a description from the subclass with the document's normalized number.
 * The XML content comes from the document service resolved for the same document type.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.Services.FileSharing;
using Pohoda.Core.Services.Files;
using Pohoda.Core.Util;
using System.IO;
using System.Threading.Tasks;
using MvvmCross;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.Services.Isdoc.Generators
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public abstract class IsdocGeneratorServiceBase<TDocument> : IIsdocGeneratorService<TDocument>
        where TDocument : IIsdocSupport, new()
    {
        private IDocumentIsdocService<TDocument> isdocService;
        private IFileService fileService;
        /// <summary>
        /// Both services are resolved from the IoC container on first access and kept in their
        /// fields afterward.
        /// </summary>
        protected IDocumentIsdocService<TDocument> IsdocService => isdocService ?? (isdocService = Mvx.IoCProvider.Resolve<IDocumentIsdocService<TDocument>>());
        protected IFileService FileService => fileService ?? (fileService = Mvx.IoCProvider.Resolve<IFileService>());

        public async Task<FileDetailInfo> SaveIsdocToFile(TDocument document)
        {
            string directory = FileService.GetDocumentShareDirPath();
            string documentName = GetDocumentName(document.DocumentNumberNormalized);
            string path = Path.Combine(directory, $"{documentName}.isdoc");

            var isdocDocument = await IsdocService.CreateIsdocDocument(document);
            isdocDocument.Save(path);

            return new FileDetailInfo
            {
                FilePath = path,
                FileContentType = "application/xop+xml"
            };
        }

        private string GetDocumentName(string documentNumber)
        {
            // The description comes first, then an underscore, then the number. Characters not
            // allowed in paths become underscores.
            return Enumerables.Create(GetDocumentDescription(), documentNumber).JoinStringsWith("_").ReplaceInvalidPathCharacters("_");
        }

        protected virtual string GetDocumentDescription()
        {
            return string.Empty;
        }
    }
}
