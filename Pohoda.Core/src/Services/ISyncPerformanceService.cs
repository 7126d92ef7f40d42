/*
 * Times synchronization with paired start and stop calls for the overall run and, per entity type
 * given as the generic argument, for the agenda, each request and each database insert.
 */
namespace Pohoda.Core.Services
{
    public interface ISyncPerformanceService
    {
        void StartOverallSyncPerformanceStopwatch();
        void StopOverallSyncPerformanceStopwatch();
        void StartAgendaSyncPerformanceStopwatch<TEntity>();
        void StopAgendaSyncPerformanceStopwatch<TEntity>(int numberOfRecordsDownloaded);
        void StartRequestSyncPerformanceStopwatch<TEntity>();
        void StopRequestSyncPerformanceStopwatch<TEntity>(int actualBatchSize);
        void StartDbInsertSyncPerformanceStopwatch<TEntity>();
        void StopDbInsertSyncPerformanceStopwatch<TEntity>(int actualBatchSize);
        /// <summary>
        /// Batch counters are set initially and then increased per entity type.
        /// </summary>
        void SetInitialBatchSyncPerformanceCounters<TEntity>();
        void IncreaseBatchSyncPerformanceCounters<TEntity>();
    }
}
