/*
 * Liquidates a document either through a cash transaction or through a standalone liquidation;
 * TDocument must be a class with a parameterless constructor that implements
 * IDocumentWithLiquidations.
 */
using IDocumentWithLiquidations = Pohoda.Core.DataModels.Interfaces.IDocumentWithLiquidations;
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Interfaces;

namespace Pohoda.Core.Services.DocumentLiquidationHandler
{
    public interface IDocumentLiquidationHandlerService<in TDocument>
        where TDocument : class, IDocumentWithLiquidations, new()
    {
        Task LiquidateDocumentWithCashTransaction(TDocument document);
        Task LiquidateDocumentWithStandaloneLiquidation(TDocument document);
    }
}
