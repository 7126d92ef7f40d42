/*
 * Entry point for connecting and disconnecting. Connect wraps the tokens in an operation result
 * and Disconnect returns a plain result. Each takes an optional cache key that defaults to null.
 */
using Velsara.Common.Util;
using System.Threading;
using System.Threading.Tasks;

namespace Velsara.Mobile.LorbeVik.Integration
{
    public interface ILorbeVikConnector
    {
        ValueTask<CommonOperationResult<LorbeVikTokens>> Connect(CancellationToken cancellationToken,
                                                                   string? cacheKey = null);

        Task<CommonOperationResult> Disconnect(CancellationToken cancellationToken,
                                              string? cacheKey = null);
    }
}
