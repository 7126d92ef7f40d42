/*
 * Asynchronously supplies a cache key that may be null, with a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Velsara.Mobile.LorbeVik.Integration
{
    public interface ILorbeVikCacheKeyGetter
    {
        ValueTask<string?> GetCacheKey(CancellationToken cancellationToken);
    }
}
