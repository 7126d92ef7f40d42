using System;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Api.Core
{
    /// <summary>
    /// Class represents a result of API request in form of data - result container.
    /// </summary>
    /// <typeparam name="TData">Data type.</typeparam>
    public class ApiResponse<TData> : ApiResponse
    {
        /// <summary>
        /// Gets or sets value created for storing server response data.
        /// </summary>
        public TData Data { get; set; }
        
        /// <summary>
        /// Vytvoří kopii tohoto response.
        /// </summary>
        /// <typeparam name="TNewData">Nový typ.</typeparam>
        /// <returns>Kopie response.</returns>
        public ApiResponse<TNewData> CreateCopy<TNewData>()
        {
            // Data is not copied, so the copy holds the default of TNewData. This re-types a
            // status response while keeping all error and time fields.
            return new ApiResponse<TNewData>
                {
                    ApiErrorCode = ApiErrorCode,
                    ErrorMessage = ErrorMessage,
                    ErrorType = ErrorType,
                    Exception = Exception,
                    IsSuccess = IsSuccess,
                    ServerTime = ServerTime,
                    UserCompanyRightsModifiedDate = UserCompanyRightsModifiedDate
                };
        }
    }
}
