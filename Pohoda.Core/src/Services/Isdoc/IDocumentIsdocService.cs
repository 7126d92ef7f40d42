/*
 * Asynchronously builds an XDocument for a document that supports IIsdocSupport.
 */
using System.Threading.Tasks;
using System.Xml.Linq;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Services.Isdoc
{
    public interface IDocumentIsdocService<in TDocument> where TDocument : IIsdocSupport, new()
    {
        Task<XDocument> CreateIsdocDocument(TDocument document);
    }
}
