/*
 * Fetches company details from a remote lookup service, searching by identification number when
 * one is given and by name otherwise. A single JSON client, built on first use and then reused,
 * sends the request. Any failure is logged and turns into an empty list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.Api.Core;
using Pohoda.Core.DataModels;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using ServiceStack;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Services.SkAutoformService
{
    public class SkAutoformService
    {
        protected readonly IServiceClient Client;
        private const int ClientTimeout = 60; //seconds
        private const string UrlPartCin = "cin:";
        private const string UrlPartName = "name:";

        private static SkAutoformService Instance;

        public SkAutoformService()
        {
            // The message handler comes from the MvvmCross IoC container, so that provider must be
            // registered before the first instance is built.
            var client = new JsonHttpClient(AppConstants.Server.SkAutoformUrl)
            {
                HttpMessageHandler = Mvx.IoCProvider.Resolve<IHttpMessageHandlerProvider>().CreateHttpMessageHandler()
            };
            client.GetHttpClient().Timeout = TimeSpan.FromSeconds(ClientTimeout);
            Client = client;
        }

        public static SkAutoformService GetInstance()
        {
            // The first call creates and caches the instance, and later calls return the same one.
            return Instance ?? (Instance = new SkAutoformService());
        }

        public async Task<List<SkAutoformDto>> QueryInfoAboutCompany(string ic, string companyName)
        {
            try
            {
                // The number takes precedence. For example, ic "123" gives "cin:123", while a
                // blank ic with name "Foo" gives "name:Foo".
                string urlPart = ic.IsNullOrWhiteSpace()
                    ? UrlPartName + companyName
                    : UrlPartCin + ic;

                var result = await Client.GetAsync<List<SkAutoformDto>>(AppConstants.Server.SkAutoformUrl + urlPart);
                return result;
            }
            catch (Exception e)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(e, $"{GetType().Name}.QueryInfoAboutCompany - {e.Message} {e.StackTrace}"));
            }

            // Callers get an empty list on error instead of an exception, so they cannot tell "no
            // match" from a failed request.
            return new List<SkAutoformDto>();
        }
    }
}
