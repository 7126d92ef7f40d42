/*
 * Runs an HTTP listener on a free loopback port that plays the company's API server in tests. A
 * background loop takes each request, records it in Requests, asks the handler passed to the
 * constructor for a status and body, and replies as JSON with a ServerTime header.
 * PointTheProgramHere stores the server's address as the program's custom API address and rebuilds
 * the API clients from it. Dispose stops the listener and, if PointTheProgramHere was called, puts
 * the earlier address back and rebuilds the clients again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Pohoda.Core.Api.Core.Clients;
using Pohoda.Core.Services.Settings;

namespace Enterprise.Tests.Core.DataAccess
{
    /// <summary>
    /// Plays the company data server on this machine: every request is recorded and answered by
    /// the test's own handler; every reply carries the server time.
    /// </summary>
    public sealed class LocalServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Func<Request, (int Status, string Body)> answer;
        private string previousApiUrl;

        public LocalServer(Func<Request, (int Status, string Body)> answer)
        {
            this.answer = answer;
            // Binding to port 0 lets the system pick a free port; the probe is stopped at once so
            // the listener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            ApiUrl = $"http://127.0.0.1:{port}/api";
            // The prefix ends with a slash, as the listener requires, and every path under /api is
            // served.
            listener.Prefixes.Add(ApiUrl + "/");
            listener.Start();
            // The loop runs in the background and is not awaited, so the constructor returns as
            // soon as the listener accepts connections.
            Task.Run(Serve);
        }

        public string ApiUrl { get; }

        public DateTimeOffset ServerTime { get; set; } = new DateTimeOffset(2026, 6, 1, 10, 0, 0, TimeSpan.Zero);

        public List<Request> Requests { get; } = new List<Request>();

        public void Dispose()
        {
            listener.Close();
            if (previousApiUrl != null)
            {
                PointTheProgramAt(previousApiUrl);
            }
        }

        /// <summary>
        /// Points the open company at this server through the custom API address, as the login
        /// screen stores it and the company's services are set up from it; the address before is
        /// set back when the server stops.
        /// </summary>
        public LocalServer PointTheProgramHere()
        {
            // A missing address is kept as empty rather than null, so Dispose still restores it.
            previousApiUrl = SettingsProvider.GlobalSettings.GetCustomApiUrl() ?? string.Empty;
            PointTheProgramAt(ApiUrl);
            return this;
        }

        /// <summary>
        /// Order matters: the address is stored first, then the clients are rebuilt from the stored
        /// value, then for the current user and then the current company; the user info is awaited
        /// synchronously.
        /// </summary>
        private static void PointTheProgramAt(string apiUrl)
        {
            SettingsProvider.GlobalSettings.SetCustomApiUrl(apiUrl);
            CommonApiClientProvider.Initialize(SettingsProvider.GlobalSettings.GetCustomApiUrl());
            CommonApiClientProvider.InitializeForUser(SettingsProvider.GlobalSettings.GetCurrentUserInfo().GetAwaiter().GetResult());
            CommonApiClientProvider.InitializeForCompany(SettingsProvider.UserSettings.GetCurrentCompanyInfo());
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    // Closing the listener in Dispose makes the pending wait throw, which ends the
                    // loop.
                    return;
                }

                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = await reader.ReadToEndAsync();
                }

                // Strips the /api prefix, so a request to /api/businesspartner is recorded with
                // the path /businesspartner; the query keeps its leading question mark.
                var path = context.Request.Url.AbsolutePath.Substring("/api".Length);
                var request = new Request(context.Request.HttpMethod, path, context.Request.Url.Query, body);
                // Requests is written here on a pool thread while the test reads it.
                lock (Requests)
                {
                    Requests.Add(request);
                }

                (int status, string reply) = answer(request);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.Headers.Add("ServerTime", ServerTime.ToString("o"));
                var bytes = Encoding.UTF8.GetBytes(reply ?? string.Empty);
                await context.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public record Request(string Method, string Path, string Query, string Body)
        {
            public override string ToString() => $"{Method} {Path}{Query}";
        }
    }
}
