/*
 * Generic base for numerical-series services. It finds the series that applies to a document type,
 * a date and an optional cash register, gets the next document number from it, and replaces or
 * updates the stored series. Reads go through ExecuteAsync and writes through
 * ExecuteAsyncInTransaction. A series found locally and not flagged IsOnline is used as it is;
 * when none is found, or the one found is online, the series comes from the resolved API client
 * instead. Subclasses change how series are stored through AdditionalNumericalSeriesProcessing and
 * DeleteAllNumericalSeries.
 */
using MvvmCross;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.NumericalSeries.Clients;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.EntityService.Services.NumericalSeries;
using static Pohoda.Core.Logging.LogProvider;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Repository.Repositories.NumericalSeries;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService.Services.NumericalSeries
{
    public abstract class NumericalSeriesServiceBase<TNumericalSeries, TRepository> : RecordServiceBase<TNumericalSeries, TRepository>, INumericalSerieService<TNumericalSeries>
        where TNumericalSeries : NumericalSeriesBase, new()
        where TRepository : NumericalSerieRepositoryBase<TNumericalSeries>
    {

        public Task<TNumericalSeries> FindNumericalSerieAsync(DocumentTypeEnum documentType, DateTime date, Guid? cashRegisterGuid, CancellationToken token = default)
        {
            return ExecuteAsync(() =>
            {
                // The result may be null; GetNumericalSeriesAsync and GetNextDocumentNumberAsync
                // treat null as a reason to ask the server.
                return Repository.FindNumericalSeries(documentType, date, cashRegisterGuid);
            }, token);
        }

        public Task<CommonOperationResult<TNumericalSeries>> FindNumericalSeriesAndCheckNumberAsync(DocumentTypeEnum documentType, DateTime date, Guid? cashRegisterGuid, CancellationToken token = default)
        {
            return ExecuteAsync(() =>
            {
                return FindNumericalSeriesAndCheckNumber(documentType, date, cashRegisterGuid);
            }, token);
        }

        private CommonOperationResult<TNumericalSeries> FindNumericalSeriesAndCheckNumber(DocumentTypeEnum documentType, DateTime date, Guid? cashRegisterGuid)
        {
            // Zero matches is still a success, with a null value. One match is returned as the
            // value. Two or more matches log an error and return a failed result that still
            // carries the first match.
            var list = Repository.GetNumericalSeriesList(documentType, date, cashRegisterGuid);
            if (list.Count == 0)
            {
                return CommonOperationResult.OkWithValue<TNumericalSeries>(null);
            }
            else if (list.Count == 1)
            {
                return CommonOperationResult.OkWithValue(list.First());
            }
            else
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create("Unable to create document due to incorrect number series setting. Multiple number series find ed.", "NumericalSeriesServiceBase.FindNumericalSeriesAndCheckNumber"));
                return CommonOperationResult.ErrorWithValue(SharedStrings.UnableToCreateDocumentDueToIncorrectNumberSeriesSetting, list.First());
            }
        }

        public virtual Task<List<TNumericalSeries>> GetAllEntitiesAsync(DocumentTypeEnum documentType, CancellationToken token = default)
        {
            // Falls back to every entity in the repository; the invoice-type and sale-voucher
            // subclasses override this to filter.
            return base.GetAllEntitiesAsync(token);
        }

        /// <summary>
        /// The local lookup and the server call both use the given date, so which branch runs
        /// depends on the document date.
        /// </summary>
        public async Task<CommonOperationResult<TNumericalSeries>> GetNumericalSeriesAsync(DocumentTypeEnum documentType, DateTime date, Guid? cashRegisterGuid, CancellationToken token = default)
        {
            // Only the date part is used for the local lookup, while the server call below
            // receives the full date and time.
            var ns = await FindNumericalSerieAsync(documentType, date.Date, cashRegisterGuid, token);

            // A missing local series, or one flagged IsOnline, is fetched from the server; only an
            // offline local series is returned directly.
            if (ns == null || ns.IsOnline)
            {
                var response = await Mvx.IoCProvider.Resolve<INumericalSeriesApiClient<TNumericalSeries>>().GetNumericalSeries(documentType, date, cashRegisterGuid, token);

                // A failed call and a successful call with no data both become an error that
                // carries the response's message.
                if (!response.IsSuccess || response.Data == null)
                {
                    return CommonOperationResult.Error<TNumericalSeries>(response.ErrorMessage);
                }
                return CommonOperationResult.OkWithValue(response.Data);
            }
            else
            {
                return CommonOperationResult.OkWithValue(ns);
            }
        }

        /// <summary>
        /// Chooses the source the same way GetNumericalSeriesAsync does, but returns the next
        /// number of the chosen series rather than the series itself.
        /// </summary>
        public async Task<CommonOperationResult<string>> GetNextDocumentNumberAsync(DocumentTypeEnum documentType, DateTime date, Guid? cashRegisterGuid, CancellationToken token = default)
        {
            var ns = await FindNumericalSerieAsync(documentType, date.Date, cashRegisterGuid, token);

            if (ns == null || ns.IsOnline)
            {
                var response = await Mvx.IoCProvider.Resolve<INumericalSeriesApiClient<TNumericalSeries>>().GetNumericalSeries(documentType, date, cashRegisterGuid, token);

                if (!response.IsSuccess || response.Data == null)
                {
                    return CommonOperationResult.Error<string>(response.ErrorMessage);
                }
                // The number comes from the series object the server returned; this method writes
                // nothing to the repository.
                return CommonOperationResult.OkWithValue(response.Data.GetNextDocumentNumber());
            }
            else
            {
                return CommonOperationResult.OkWithValue(ns.GetNextDocumentNumber());
            }
        }

        public Task DeleteNumericalSeriesAsync(IEnumerable<Guid> numericalSeriesIds, CancellationToken token = default)
        {
            return ExecuteAsyncInTransaction(() =>
            {
                DeleteNumericalSeries(numericalSeriesIds);
            }, token);
        }

        /// <summary>
        /// This synchronous form runs inside the delegate of DeleteNumericalSeriesAsync; calling it
        /// directly bypasses ExecuteAsyncInTransaction.
        /// </summary>
        public void DeleteNumericalSeries(IEnumerable<Guid> numericalSeriesIds)
        {
            Repository.DeleteNumericalSeries(numericalSeriesIds);
        }

        public Task DeleteAllNumericalSeriesAndInsertNewOnesAsync(IList<TNumericalSeries> numericalSeriesList, DocumentTypeEnum documentType, CancellationToken token = default)
        {
            return ExecuteAsyncInTransaction(() =>
            {
                // Deletion, stamping and insertion all run inside one ExecuteAsyncInTransaction
                // call.
                ReplaceAllNumericalSeries(numericalSeriesList, documentType);
            }, token);
        }

        private void ReplaceAllNumericalSeries(IList<TNumericalSeries> numericalSeriesList, DocumentTypeEnum documentType)
        {
            // Deletion comes first. Which rows it removes is decided by DeleteAllNumericalSeries,
            // which a subclass may narrow to one document type, so an empty list simply clears
            // those rows.
            DeleteAllNumericalSeries(documentType);

            foreach (var nsList in numericalSeriesList)
            {
                // Each series is stamped by the subclass hook before the bulk insert, so the
                // inserted rows carry their invoice or voucher type.
                AdditionalNumericalSeriesProcessing(documentType, nsList);
            }

            Repository.InsertEntities(numericalSeriesList);
        }

        /// <summary>
        /// Deletes every row in the repository; a subclass whose table holds series of several
        /// document types deletes only those of the given type.
        /// </summary>
        protected virtual void DeleteAllNumericalSeries(DocumentTypeEnum documentType)
        {
            Repository.DeleteAllEntities();
        }

        public Task InsertOrUpdateNumericalSeriesAsync(DocumentTypeEnum documentType, TNumericalSeries numericalSeries, CancellationToken token = default)
        {
            return ExecuteAsyncInTransaction(() =>
            {
                InsertOrUpdateNumericalSeries(documentType, numericalSeries);
            }, token);
        }

        private void InsertOrUpdateNumericalSeries(DocumentTypeEnum documentType, TNumericalSeries numericalSeries)
        {
            // The hook runs before saving here as well, so an updated row is stamped the same way
            // as a replaced one.
            AdditionalNumericalSeriesProcessing(documentType, numericalSeries);
            Repository.InsertOrUpdateEntity(numericalSeries);
        }

        /// <summary>
        /// Empty by default; the overrides call the base first and then set their type field on the
        /// series passed in.
        /// </summary>
        protected virtual void AdditionalNumericalSeriesProcessing(DocumentTypeEnum documentType, TNumericalSeries numericalSeries)
        {
        }
    }
}
