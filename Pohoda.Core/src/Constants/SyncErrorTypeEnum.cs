/*
 * Causes of a failed sync, from none through no connection, an API error and cancellation to any
 * other exception.
 */
namespace Pohoda.Core.Constants
{
    public enum SyncErrorTypeEnum
    {
        None,
        NoInternetConnection,
        ApiError,
        TaskCanceledException,
        OtherException
    }
}
