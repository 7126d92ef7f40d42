/*
 * Returns the current user's LorbeVikId as the cache key, or null when no user auth info is
 * stored, by awaiting the global settings; the cancellation token is ignored.
 */
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.Services.Settings;
using Pohoda.Core.Util;
using Velsara.Mobile.LorbeVik.Integration;

namespace Pohoda.Core.LorbeVik
{
    [IocRegisterIncludingInterfacesAsSingleton]
    internal sealed class LorbeVikCacheKeyGetter : ILorbeVikCacheKeyGetter
    {
        public async ValueTask<string> GetCacheKey(CancellationToken cancellationToken) =>
            (await SettingsProvider.GlobalSettings.GetCurrentUserAuthInfo())?.LorbeVikId;
    }
}
