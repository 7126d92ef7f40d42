/*
 * API contract for the document numerical series of one series type. It looks up the series that
 * applies to a document type on a given date, with an optional cash register Guid. It lists the
 * series changed or deleted for a document type relative to a nullable date, returning the deleted
 * ones as Guids only. It also pushes a new next document number to the server, returning the
 * resulting series wrapped in ApiResponse.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.Api.Core;
using Pohoda.Core.DataModels;
using Velsara.Common.Constants.Enums;

namespace Pohoda.Core.Api.NumericalSeries.Clients
{
    public interface INumericalSeriesApiClient<TNumericalSeries>
        where TNumericalSeries : NumericalSeriesBase
    {
        Task<ApiResponse<TNumericalSeries>> GetNumericalSeries(DocumentTypeEnum documentType, DateTime documentDate, Guid? cashRegisterGuid, CancellationToken token = default);

        Task<ApiResponse<List<TNumericalSeries>>> GetModifiedNumericalSeriesList(
            DocumentTypeEnum documentType,
            DateTimeOffset? date,
            CancellationToken token = default);

        /// <summary>
        /// There are two overloads. One sends a whole series object with an optional document date.
        /// The other sends only the series Guid, the new number and a required date.
        /// </summary>
        Task<ApiResponse<TNumericalSeries>> UpdateNumericalSeriesNextDocumentNumber(TNumericalSeries numericalSeries, DateTime? documentDate = default, CancellationToken token = default);

        Task<ApiResponse<TNumericalSeries>> UpdateNumericalSeriesNextDocumentNumber(Guid documentNumericalSeriesGuid, int nextDocumentNumber, DateTime documentDate, CancellationToken token = default);

        Task<ApiResponse<List<Guid>>> GetDeletedNumericalSeriesList(
            DocumentTypeEnum documentType,
            DateTimeOffset? date,
            CancellationToken token = default);
    }
}
