/*
 * Carries the outcome of downloading changes: the record count, an optional error, and the latest
 * modified date and last row id, which are set after construction. IsError depends only on whether
 * an error object is present. DownloadChangesError pairs a sync status with a display message and
 * the API's own message, and flags authentication failures.
 */
using System;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Services
{
    public class DownloadChangesResult
    {
        public int RecordCount { get; private set; }
        /// <summary>
        /// Unlike the count and the error, these two stay null until the caller assigns them.
        /// </summary>
        public DateTimeOffset? RecordMaxModifiedDate { get; set; }
        public long? LastRowId { get; set; }
        public bool IsError => Error != null;
        public DownloadChangesError Error { get; private set; }

        public DownloadChangesResult(int recordCount, DownloadChangesError error)
        {
            RecordCount = recordCount;
            Error = error;
        }
    }

    public class DownloadChangesError
    {
        public SyncManager.SyncStatus Status { get; private set; }
        public string Message { get; private set; }
        public string ApiErrorMessage { get; private set; }
        /// <summary>
        /// True for either the user or the company authentication failure status; every other
        /// status gives false.
        /// </summary>
        public bool IsAuthError => Status.In(SyncManager.SyncStatus.FailedAuth, SyncManager.SyncStatus.FailedCompanyAuth);

        public DownloadChangesError(SyncManager.SyncStatus status, string message, string apiErrorMessage)
        {
            Status = status;
            Message = message;
            ApiErrorMessage = apiErrorMessage;
        }
    }
}
