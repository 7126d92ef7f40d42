/*
 * Saves a document's Isdoc output to a file and returns its FileDetailInfo; documents need
 * IIsdocSupport and a parameterless constructor.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.Services.FileSharing;

namespace Pohoda.Core.Services.Isdoc.Generators
{
    public interface IIsdocGeneratorService<in TDocument> where TDocument : IIsdocSupport, new()
    {
        Task<FileDetailInfo> SaveIsdocToFile(TDocument document);
    }
}
