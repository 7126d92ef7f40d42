
/*
 * Builds ApiResponse objects for the two outcomes: success sets IsSuccess to true and, in the
 * generic form, Data; failure sets IsSuccess to false and the shared communication-failure
 * message.
 */
namespace Pohoda.Core.Api.Core
{
    public static class ApiResponseFactory
    {
        public static ApiResponse<TData> CreateSuccess<TData>(TData data)
        {
            return new ApiResponse<TData>
                {
                    IsSuccess = true,
                    Data = data
                };
        }

        public static ApiResponse CreateSuccess()
        {
            return new ApiResponse
                {
                    IsSuccess = true
                };
        }

        /// <summary>
        /// Error responses fill only the message, so ErrorType, ApiErrorCode, Exception and
        /// ServerTime keep their defaults, and so does Data for TData.
        /// </summary>
        public static ApiResponse<TData> CreateError<TData>()
        {
            return new ApiResponse<TData>
                {
                    IsSuccess = false,
                    ErrorMessage = SharedStrings.CommunicationWithServerFailed
                };
        }

        public static ApiResponse CreateError()
        {
            return new ApiResponse
                {
                    IsSuccess = false,
                    ErrorMessage = SharedStrings.CommunicationWithServerFailed
                };
        }
    }
}
