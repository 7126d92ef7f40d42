/*
 * Request DTOs for the numerical series endpoints, built on ServiceStack routing: IReturn fixes
 * the response type, and IGet or IPut fixes the HTTP verb. Three of the four are generic over a
 * NumericalSeriesBase subtype, so one client call gives back the caller's own concrete series
 * type. The deleted-list request is the exception and returns only Guids.
 */
using System;
using Velsara.Common.Constants.Enums;
using System.Collections.Generic;
using Pohoda.Core.DataModels;
using ServiceStack;

namespace Pohoda.Core.Api.NumericalSeries.Dto
{
    [Route("/numericalserie")]
    public class GetNumericalSeriesRequestDto<TNumericalSeries> : IReturn<TNumericalSeries>, IGet where TNumericalSeries : NumericalSeriesBase
    {
        public DocumentTypeEnum DocumentType { get; set; }

        public DateTime Date { get; set; }

        /// <summary>
        /// Nullable, so a request can be sent with no cash register set.
        /// </summary>
        public Guid? CashRegisterGuid { get; set; }
    }

    [Route("numericalserie/nextdocumentnumber")]
    public class UpdateNumericalSeriesNextDocumentNumberRequestDto<TNumericalSeries> : IReturn<TNumericalSeries>, IPut where TNumericalSeries : NumericalSeriesBase
    {               
        public Guid NumericalSerieDocumentGuid { get; set; }
        public DateTime Date { get; set; }
        public int NextDocumentNumber { get; set; }
    }

    [Route("numericalserie/offline")]
    public class GetModifiedNumericalSeriesListRequestDto<TNumericalSeries> : IReturn<List<TNumericalSeries>>, IGet where TNumericalSeries : NumericalSeriesBase
    {
        /// <summary>
        /// Nullable, so the request can be sent without a modification date.
        /// </summary>
        public DateTimeOffset? ModifiedDate { get; set; }

        public DocumentTypeEnum DocumentType { get; set; }
    }

    [Route("numericalserie/deleted")]
    public class GetDeletedNumericalSeriesListRequestDto: IReturn<List<Guid>>, IGet
    {
        public DateTimeOffset? ModifiedDate { get; set; }

        public DocumentTypeEnum DocumentType { get; set; }
    }
}
