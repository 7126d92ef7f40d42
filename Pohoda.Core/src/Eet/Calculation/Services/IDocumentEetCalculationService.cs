/*
 * Declares how EET amounts are computed for a document type constrained to IAccountableDocument.
 */
using Pohoda.Core.DataModels;
using System.Threading.Tasks;

namespace Pohoda.Core.Eet.Calculation.Services
{
    public interface IDocumentEetCalculationService<TDocument> where TDocument : IAccountableDocument
    {
        Task<DocumentEetAmounts> ComputeEetAmounts(TDocument document);
        /// <summary>
        /// Returns its result synchronously, unlike the method above.
        /// </summary>
        DocumentEetAmounts ComputeEetSumsFromItems(TDocument document); 
    }
}
