/*
 * Supplies HTTP message handlers built on an inner handler that subclasses create, either bare or
 * wrapped in LorbeVikAppendBearerAuthHeaderDelegatingHandler.
 */
using MvvmCross;
using Pohoda.Core.Util;
using Velsara.Mobile.LorbeVik.Integration;
using System.Net.Http;

namespace Pohoda.Core.Api.Core
{
    /// <summary>
    /// Provider pro tvorbu message handlerů.
    /// </summary>
    [IocRegisterIncludingInterfacesAsSingleton]
    public abstract class HttpMessageHandlerProviderBase : IHttpMessageHandlerProvider
    {
        protected abstract HttpMessageHandler CreateInner();

        /// <summary>
        /// Each call creates a new inner handler and resolves the connector and cache-key getter
        /// from the MvvmCross IoC container, so both must already be registered.
        /// </summary>
        public HttpMessageHandler CreateLorbeVikHttpMessageHandler()
        {
            return new LorbeVikAppendBearerAuthHeaderDelegatingHandler(
                CreateInner(),
                Mvx.IoCProvider.Resolve<ILorbeVikConnector>(),
                Mvx.IoCProvider.Resolve<ILorbeVikCacheKeyGetter>()
                );
        }

        public HttpMessageHandler CreateHttpMessageHandler()
        {
            return CreateInner();
        }
    }
}
