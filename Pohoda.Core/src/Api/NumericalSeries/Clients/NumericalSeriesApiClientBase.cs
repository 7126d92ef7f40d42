using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.Core.Clients;
using Pohoda.Core.Api.NumericalSeries.Dto;
using Pohoda.Core.DataModels;
using Pohoda.Core.Util;
using Velsara.Common.Constants.Enums;

namespace Pohoda.Core.Api.NumericalSeries.Clients
{
    /// <summary>
    /// Slouží jako základní platforma pro klientky pro všechny numeric series entity.
    /// </summary>
    [IocRegisterIncludingInterfacesAsSingleton]
    public abstract class NumericalSeriesApiClientBase<TNumericalSeries> : ApiClientBase, INumericalSeriesApiClient<TNumericalSeries>
            where TNumericalSeries : NumericalSeriesBase
    {
        /// <summary>
        /// Získat číselnou řadu z typem dokumentu odpovídající zadanému datu a guidu pokladny (pokud se jedná o data vztahující se k pokladně).
        /// </summary>
        /// <param name="documentType">Typ dokumentu.</param>
        /// <param name="documentDate">Datum.</param>
        /// <param name="cashRegisterGuid">Guid pokladny.</param>
        /// <param name="token">Token.</param>
        /// <returns>Číselná řada.</returns>
        public Task<ApiResponse<TNumericalSeries>> GetNumericalSeries(
            DocumentTypeEnum documentType,
            DateTime documentDate,
            Guid? cashRegisterGuid,
            CancellationToken token = default)
        {
            // The DTO is built fresh on every call and sent with authentication. A null
            // cashRegisterGuid is passed through for series not bound to a cash register.
            return SendAuthenticatedApiRequest<TNumericalSeries>(CreateGetNumericalSeriesRequestDto(documentType, documentDate, cashRegisterGuid), token);
        }
        
        /// <summary>
        /// Vytvoří request dto pro získání dat numerické řady pro jeden dokument.
        /// </summary>
        /// <param name="documentType">Typ dokumentu.</param>
        /// <param name="documentDate">Datum dokumentu.</param>
        /// <param name="cashRegisterGuid">Guid pokladny.</param>
        /// <returns>Request dto.</returns>
        private GetNumericalSeriesRequestDto<TNumericalSeries> CreateGetNumericalSeriesRequestDto(DocumentTypeEnum documentType, DateTime documentDate, Guid? cashRegisterGuid)
        {
            // All three fields travel together. The server resolves the series from document type,
            // date and optional cash register.
            return new GetNumericalSeriesRequestDto<TNumericalSeries>
                {
                    Date = documentDate,
                    CashRegisterGuid = cashRegisterGuid,
                    DocumentType = documentType
                };
        }

        /// <summary>
        /// Získat všechny aktualizované číselné řady v zadané číselné řadě dokumentů.
        /// </summary>
        /// <param name="documentType">Typ dokumentu, u kterého chceme získat aktualizované číselné řady.</param>
        /// <param name="date">Datum, kdy skryptem stahujeme aktualizované číselné řady.</param>
        /// <param name="token">Token.</param>
        /// <returns>Výsledek s aktualizovanými číselnými řadami.</returns>
        public Task<ApiResponse<List<TNumericalSeries>>> GetModifiedNumericalSeriesList(DocumentTypeEnum documentType, DateTimeOffset? date, CancellationToken token = default)
        {
            // The date is sent unchanged as ModifiedDate, including null.
            return SendAuthenticatedApiRequest<List<TNumericalSeries>>(CreateGetModifiedNumericalSeriesListRequestDto(documentType, date), token);
        }

        /// <summary>
        /// Vytvoří request dto pro získání dat všech modifikovaných ČŘ.
        /// </summary>
        /// <param name="documentType">Typ dokumentu.</param>
        /// <param name="date">Datum.</param>
        /// <returns>Request dto.</returns>
        private GetModifiedNumericalSeriesListRequestDto<TNumericalSeries> CreateGetModifiedNumericalSeriesListRequestDto(DocumentTypeEnum documentType, DateTimeOffset? date)
        {
            // The generic DTO ties the reply type to TNumericalSeries, so each derived client
            // deserialises into its own model.
            return new GetModifiedNumericalSeriesListRequestDto<TNumericalSeries>
                {
                    ModifiedDate = date,
                    DocumentType = documentType
                };
        }

        /// <summary>
        /// Zvýší hodnotu následujícího čísla dokumentu pro danou číselnou řadu.
        /// </summary>
        /// <param name="numericalSeries">Číselná řada.</param>
        /// <param name="documentDate">Datum dokumentu.</param>
        /// <param name="token">Token.</param>
        /// <returns>Výsledek.</returns>
        public Task<ApiResponse<TNumericalSeries>> UpdateNumericalSeriesNextDocumentNumber(TNumericalSeries numericalSeries, DateTime? documentDate, CancellationToken token = default)
        {
            // A null documentDate falls back to the series' ValidFrom, so the request always
            // carries a date. The series' current DocumentNumberOrder is sent as the next number.
            // numericalSeries is dereferenced unchecked and must not be null.
            return UpdateNumericalSeriesNextDocumentNumber(
                numericalSeries.NsDocumentGuid,
                numericalSeries.DocumentNumberOrder,
                documentDate ?? numericalSeries.ValidFrom,
                token);
        }
        
        /// <summary>
        /// Zvýší hodnotu následujícího čísla dokumentu pro danou číselnou řadu.
        /// </summary>
        /// <param name="documentNumericalSeriesGuid">Guid číselné řady.</param>
        /// <param name="nextDocumentNumber">Následující číslo dokumentu v dané číselné řadě.</param>
        /// <param name="documentDate">Datum dokumentu.</param>
        /// <param name="token">Token.</param>
        /// <returns>Výsledek s upravenou ČŘ.</returns>
        public Task<ApiResponse<TNumericalSeries>> UpdateNumericalSeriesNextDocumentNumber(
            Guid documentNumericalSeriesGuid,
            int nextDocumentNumber,
            DateTime documentDate,
            CancellationToken token = default)
        {
            // The request is built before sending so the DTO holds only the values given here.
            UpdateNumericalSeriesNextDocumentNumberRequestDto<TNumericalSeries> requestDto = 
                CreateUpdateNumericalSeriesNextDocumentNumberRequestDto(
                    documentNumericalSeriesGuid,
                    nextDocumentNumber,
                    documentDate);

            // The reply is the series as returned by the server after the update.
            return SendAuthenticatedApiRequest<TNumericalSeries>(requestDto, token);
        }

        /// <summary>
        /// Vytvoří request dto objekt pro aktualizování následujícího čísla dokumentu v číselné řadě.
        /// </summary>
        /// <param name="documentNumericalSeriesGuid">Guid číselné řady.</param>
        /// <param name="nextDocumentNumber">Následující číslo dokumentu v dané číselné řadě.</param>
        /// <param name="documentDate">Datum dokumentu.</param>
        /// <returns>Request dto objekt.</returns>
        private UpdateNumericalSeriesNextDocumentNumberRequestDto<TNumericalSeries> CreateUpdateNumericalSeriesNextDocumentNumberRequestDto(
            Guid documentNumericalSeriesGuid,
            int nextDocumentNumber,
            DateTime documentDate)
        {
            // NextDocumentNumber is sent as given. This method does no incrementing or range
            // checking of its own.
            return new UpdateNumericalSeriesNextDocumentNumberRequestDto<TNumericalSeries>
                {
                    NumericalSerieDocumentGuid = documentNumericalSeriesGuid,
                    NextDocumentNumber = nextDocumentNumber,
                    Date = documentDate
                };
        }

        /// <summary>
        /// Získat GUIDy všech smazaných číselných řad v zadané číselné řadě dokumentů.
        /// </summary>
        /// <param name="documentType">Číselná řada dokumentů, v rámci které chceme číselné řady získat.</param>
        /// <param name="date">Datum, kdy skryptem stahujeme smazané číselné řady.</param>
        /// <param name="token">Token.</param>
        /// <returns>Výsledek se seznamem GUIDů všech smazaných číselných řad v zadané číselné řadě dokumentů.</returns>
        public Task<ApiResponse<List<Guid>>> GetDeletedNumericalSeriesList(DocumentTypeEnum documentType, DateTimeOffset? date, CancellationToken token = default)
        {
            // The reply contains only GUIDs of deleted series, not full series objects.
            return SendAuthenticatedApiRequest<List<Guid>>(CreateGetDeletedNumericalSeriesListRequestDto(documentType, date), token);
        }

        /// <summary>
        /// Vytvoří request dto pro získání dat všech smazaných ČŘ.
        /// </summary>
        /// <param name="documentType">Typ dokumentu.</param>
        /// <param name="date">Datum.</param>
        /// <returns>Request dto.</returns>
        private GetDeletedNumericalSeriesListRequestDto CreateGetDeletedNumericalSeriesListRequestDto(DocumentTypeEnum documentType, DateTimeOffset? date)
        {
            // This DTO is not generic because the reply is a plain GUID list, the same for every
            // series type.
            return new GetDeletedNumericalSeriesListRequestDto
                {
                    ModifiedDate = date,
                    DocumentType = documentType
                };
        }
    }
}
