/*
 * Supplies two fixed strings for the LorbeVik integration: one serves as the callback URL and the
 * other as the fallback scheme.
 */
using Pohoda.Core.Util;
using Velsara.Mobile.LorbeVik.Integration;

namespace Pohoda.Core.LorbeVik
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public sealed class LorbeVikCallbackUrisProvider : LorbeVikCallbackUrisProviderBase
    {
        public const string Callback = "callback.velsara.mpohodabeta";
        public const string Fallback = "fallback.velsara.mpohodabeta";

        public override string CallbackUrl => Callback;

        public override string FallbackScheme => Fallback;
    }
}
