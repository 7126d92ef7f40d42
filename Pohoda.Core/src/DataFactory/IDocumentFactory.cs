using System;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.Util;
using Velsara.Common.Constants.Enums;

namespace Pohoda.Core.DataFactory
{
    /// <summary>
    /// Numbering methods take the series type as a generic parameter.
    /// </summary>
    public interface IDocumentFactory<TDocument> : IEntityFactory<TDocument>
        where TDocument : class, IDocument, new()
    {
        /// <summary>
        /// Trying clone existing document, so no new order number is created in case of error during saving original.
        /// If original document can be cloned, original is saved, clone is prepared for inserting in database.
        /// </summary>
        Task<CloneResult<TDocument>> TryClone<TNumericalSeries>(
            TDocument originalDocument,
            CancellationToken token)
            where TNumericalSeries : NumericalSeriesBase, new();

        /// <summary>
        /// Inserts the document using the given series type.
        /// </summary>
        Task<TDocument> InsertNewRecord<TNumericalSeries>(
            TDocument document,
            CancellationToken token)
            where TNumericalSeries : NumericalSeriesBase, new();

        /// <summary>
        /// One overload finds the series from type, date and register; the other takes the series
        /// itself.
        /// </summary>
        Task IncreaseNumericalSerie<TNumericalSeries>(DocumentTypeEnum dataDocumentType, DateTime dataDate, Guid? dataCashRegisterGuid, CancellationToken token)
            where TNumericalSeries : NumericalSeriesBase, new();

        Task IncreaseNumericalSerie<TNumericalSeries>(TNumericalSeries ns, CancellationToken token)
            where TNumericalSeries : NumericalSeriesBase, new();

        /// <summary>
        /// Returns a handler meant for a using block to suppress document checking.
        /// </summary>
        UsingBlockExecutionHandler ExecuteWithDocumentCheckingSuppressed();
    }
}
