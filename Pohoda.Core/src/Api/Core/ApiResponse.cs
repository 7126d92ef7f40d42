using System;
using Pohoda.Core.Constants;
using Pohoda.Core.Services;

namespace Pohoda.Core.Api.Core
{
    /// <summary>
    /// Class represents a result of API request in form of data - result container.
    /// </summary>
    public class ApiResponse 
    {
        /// <summary>
        /// Gets or sets value indicating whether result was successful.
        /// </summary>
        public bool IsSuccess { get; set; }

        /// <summary>
        /// Nullable: it is set only when the server reported its time.
        /// </summary>
        public DateTimeOffset? ServerTime { get; set; }

        public DateTimeOffset UserCompanyRightsModifiedDate { get; set; }
        
        public SyncErrorTypeEnum ErrorType { get; set; }
        
        public ErrorCode ApiErrorCode { get; set; }
        
        public string ErrorMessage { get; set; }
        
        /// <summary>
        /// Holds the exception that caused a failure, if any.
        /// </summary>
        public Exception Exception { get; set; }

        /// <summary>
        /// Indikuje, že request skončil s chybou, a tato chyba je definovaná zadaným kódem.
        /// </summary>
        /// <param name="errorCode">Chybový kód.</param>
        /// <returns>Výsledek - true pokud skončil s chybou, která odpovídá zadanému kódu.</returns>
        public bool HasApiErrorWithCode(ErrorCode errorCode)
        {
            // Depends on HasAnyApiError, so an ApiErrorCode left over on a successful or non-API
            // failure never matches.
            return HasAnyApiError() && ApiErrorCode == errorCode;
        }

        /// <summary>
        /// Indikuje, že request skončil s chybou, pokud je chyba definována.
        /// </summary>
        /// <returns>Výsledek - true pokud skončil s chybou, která je definována.</returns>
        public bool HasAnyApiError()
        {
            // Both conditions must hold. A successful response is never an API error, even if
            // ErrorType is set.
            return !IsSuccess && ErrorType == SyncErrorTypeEnum.ApiError; 
        }
    }
}
