// Stand-in for ServiceStack.Client's JsonHttpClient (not served): a JSON service client over
// System.Net.Http. The verb comes from the request's marker interface (IGet, IPost, IPut, IDelete),
// the URL from its [Route] with {placeholders} filled from its properties; the other properties go
// into the query string for GET and DELETE, the whole request is the JSON body for POST and PUT.
// Replies are read with ServiceStack.Text; a non-success status raises WebServiceException.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using ServiceStack.Text;

namespace ServiceStack
{
    public class JsonHttpClient : IServiceClient
    {
        private const string JsonContentType = "application/json";

        private static readonly Regex PlaceholderRegex = new Regex(@"\{([^}]+)\}");

        private HttpClient httpClient;

        public JsonHttpClient()
        {
        }

        public JsonHttpClient(string baseUri)
        {
            BaseUri = baseUri;
        }

        /// <summary>Routes and relative URLs are appended to this address.</summary>
        public string BaseUri { get; set; }

        /// <summary>The handler the HttpClient is built on; set it before the first request.</summary>
        public HttpMessageHandler HttpMessageHandler { get; set; }

        /// <summary>Holds the cookies when no HttpMessageHandler is given.</summary>
        public CookieContainer CookieContainer { get; set; } = new CookieContainer();

        /// <summary>Runs on every request just before it is sent.</summary>
        public Action<HttpRequestMessage> RequestFilter { get; set; }

        /// <summary>Runs, and is awaited, on every reply before its status is checked.</summary>
        public Func<HttpResponseMessage, Task> ResponseFilter { get; set; }

        public HttpClient GetHttpClient()
        {
            return httpClient ??= new HttpClient(HttpMessageHandler ?? new HttpClientHandler { CookieContainer = CookieContainer, UseCookies = true });
        }

        public Task<TResponse> SendAsync<TResponse>(IReturn<TResponse> requestDto, CancellationToken token = default)
        {
            string httpMethod = GetHttpMethod(requestDto);
            return SendAsync<TResponse>(httpMethod, ResolveTypedUrl(httpMethod, requestDto), HasBody(httpMethod) ? requestDto : null, token);
        }

        public async Task SendAsync(IReturnVoid requestDto, CancellationToken token = default)
        {
            string httpMethod = GetHttpMethod(requestDto);
            using (await SendRequestAsync(httpMethod, ResolveTypedUrl(httpMethod, requestDto), HasBody(httpMethod) ? requestDto : null, token))
            {
            }
        }

        public async Task<TResponse> SendAsync<TResponse>(string httpMethod, string absoluteUrl, object request, CancellationToken token = default)
        {
            using (HttpResponseMessage response = await SendRequestAsync(httpMethod, absoluteUrl, request, token))
            {
                string body = await response.Content.ReadAsStringAsync(token);
                if (typeof(TResponse) == typeof(string))
                {
                    return (TResponse)(object)body;
                }

                return string.IsNullOrWhiteSpace(body) ? default : JsonSerializer.DeserializeFromString<TResponse>(body);
            }
        }

        public Task<TResponse> GetAsync<TResponse>(string relativeOrAbsoluteUrl)
        {
            bool isAbsolute = relativeOrAbsoluteUrl.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
                || relativeOrAbsoluteUrl.StartsWith("https://", StringComparison.OrdinalIgnoreCase);
            string url = isAbsolute ? relativeOrAbsoluteUrl : CombineWithBaseUri(relativeOrAbsoluteUrl);
            return SendAsync<TResponse>(HttpMethods.Get, url, null);
        }

        public string ResolveTypedUrl(string httpMethod, object requestDto)
        {
            return CombineWithBaseUri(ToRelativeUrl(httpMethod, requestDto));
        }

        /// <summary>The request's route with its placeholders filled, plus the query string for verbs without a body.</summary>
        internal static string ToRelativeUrl(string httpMethod, object requestDto)
        {
            Type requestType = requestDto.GetType();
            List<PropertyInfo> properties = GetReadableProperties(requestType);
            RouteAttribute route = ChooseRoute(requestType, httpMethod, requestDto, properties);

            var usedPropertyNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            string path = PlaceholderRegex.Replace(route.Path, match =>
            {
                PropertyInfo property = FindProperty(properties, match.Groups[1].Value);
                usedPropertyNames.Add(property.Name);
                return Uri.EscapeDataString(ToUrlValue(property.GetValue(requestDto)));
            });

            return HasBody(httpMethod)
                ? path
                : AppendQueryString(path, requestDto, properties.Where(p => !usedPropertyNames.Contains(p.Name)));
        }

        public void ClearCookies()
        {
            ExpireCookies(CookieContainer);

            HttpMessageHandler handler = HttpMessageHandler;
            while (handler is DelegatingHandler delegatingHandler)
            {
                handler = delegatingHandler.InnerHandler;
            }

            if (handler is HttpClientHandler clientHandler && clientHandler.CookieContainer != CookieContainer)
            {
                ExpireCookies(clientHandler.CookieContainer);
            }
            else if (handler is SocketsHttpHandler socketsHandler && socketsHandler.CookieContainer != CookieContainer)
            {
                ExpireCookies(socketsHandler.CookieContainer);
            }
        }

        public void Dispose()
        {
            httpClient?.Dispose();
            httpClient = null;
        }

        private async Task<HttpResponseMessage> SendRequestAsync(string httpMethod, string absoluteUrl, object request, CancellationToken token)
        {
            if (request != null && !HasBody(httpMethod))
            {
                absoluteUrl = AppendQueryString(absoluteUrl, request, GetReadableProperties(request.GetType()));
            }

            using var requestMessage = new HttpRequestMessage(new HttpMethod(httpMethod), absoluteUrl);
            requestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(JsonContentType));
            if (request != null && HasBody(httpMethod))
            {
                requestMessage.Content = new StringContent(JsonSerializer.SerializeToString(request, request.GetType()), Encoding.UTF8, JsonContentType);
            }

            RequestFilter?.Invoke(requestMessage);

            HttpResponseMessage response = await GetHttpClient().SendAsync(requestMessage, token);

            if (ResponseFilter != null)
            {
                await ResponseFilter(response);
            }

            if (!response.IsSuccessStatusCode)
            {
                string body = await response.Content.ReadAsStringAsync(token);
                response.Dispose();
                throw WebServiceException.FromResponse((int)response.StatusCode, response.ReasonPhrase, body);
            }

            return response;
        }

        private static string GetHttpMethod(object requestDto)
        {
            switch (requestDto)
            {
                case IGet _:
                    return HttpMethods.Get;
                case IPut _:
                    return HttpMethods.Put;
                case IDelete _:
                    return HttpMethods.Delete;
                case IPost _:
                    return HttpMethods.Post;
            }

            // Without a marker, the only verb its routes allow, else POST.
            ApplyTo verbs = requestDto.GetType().GetCustomAttributes<RouteAttribute>(true).FirstOrDefault()?.Verbs ?? ApplyTo.None;
            switch (verbs)
            {
                case ApplyTo.Get:
                    return HttpMethods.Get;
                case ApplyTo.Put:
                    return HttpMethods.Put;
                case ApplyTo.Delete:
                    return HttpMethods.Delete;
                default:
                    return HttpMethods.Post;
            }
        }

        private static bool HasBody(string httpMethod)
        {
            return !string.Equals(httpMethod, HttpMethods.Get, StringComparison.OrdinalIgnoreCase)
                && !string.Equals(httpMethod, HttpMethods.Delete, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Of the routes that allow the verb, the one with the most placeholders that the request
        /// can fill (no null value).
        /// </summary>
        private static RouteAttribute ChooseRoute(Type requestType, string httpMethod, object requestDto, List<PropertyInfo> properties)
        {
            ApplyTo verb = Enum.TryParse(httpMethod, true, out ApplyTo parsed) ? parsed : ApplyTo.None;
            List<RouteAttribute> routes = requestType.GetCustomAttributes<RouteAttribute>(true)
                .Where(route => route.Verbs == ApplyTo.None || (route.Verbs & verb) != 0)
                .ToList();
            if (routes.Count == 0)
            {
                // In this stub a request type with no [Route] attribute throws. ServiceStack's
                // client instead sends such a request to its predefined route, made of the format,
                // "reply" and the type name, as in /json/reply/ followed by the name.
                throw new InvalidOperationException($"{requestType.Name} has no [Route] for {httpMethod}.");
            }

            RouteAttribute best = routes
                .Where(route => PlaceholderRegex.Matches(route.Path).All(match => FindProperty(properties, match.Groups[1].Value)?.GetValue(requestDto) != null))
                .OrderByDescending(route => PlaceholderRegex.Matches(route.Path).Count)
                .FirstOrDefault();
            return best ?? throw new InvalidOperationException($"{requestType.Name} lacks a value for a placeholder of its route {routes[0].Path}.");
        }

        private static PropertyInfo FindProperty(List<PropertyInfo> properties, string name)
        {
            return properties.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        private static List<PropertyInfo> GetReadableProperties(Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                .ToList();
        }

        private static string AppendQueryString(string url, object request, IEnumerable<PropertyInfo> properties)
        {
            var pairs = new List<string>();
            foreach (PropertyInfo property in properties)
            {
                object value = property.GetValue(request);
                if (value != null)
                {
                    pairs.Add(Uri.EscapeDataString(property.Name) + "=" + Uri.EscapeDataString(ToUrlValue(value)));
                }
            }

            if (pairs.Count == 0)
            {
                return url;
            }

            return url + (url.Contains('?') ? "&" : "?") + string.Join("&", pairs);
        }

        /// <summary>Strings as they are, other values in ServiceStack.Text's JSV form (the configured date and enum forms).</summary>
        private static string ToUrlValue(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            return value as string ?? TypeSerializer.SerializeToString(value, value.GetType());
        }

        private string CombineWithBaseUri(string path)
        {
            if (string.IsNullOrEmpty(BaseUri))
            {
                return path;
            }

            return BaseUri.TrimEnd('/') + "/" + path.TrimStart('/');
        }

        private static void ExpireCookies(CookieContainer cookieContainer)
        {
            if (cookieContainer == null)
            {
                return;
            }

            foreach (Cookie cookie in cookieContainer.GetAllCookies())
            {
                cookie.Expired = true;
            }
        }
    }
}
