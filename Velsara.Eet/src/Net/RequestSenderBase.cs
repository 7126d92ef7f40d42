/*
 * Posts an XML body over HTTP and returns the response body as text. The message handler is chosen
 * on every call. The static CustomHttpMessageHandlerFactory, shared by all subclasses, wins when
 * it is set and returns non-null; otherwise the subclass's CreateDefaultHttpMessageHandler
 * supplies one.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Velsara.Eet.Net
{
  public abstract class RequestSenderBase : IRequestSender
  {
    public static Func<HttpMessageHandler> CustomHttpMessageHandlerFactory { get; set; }

    #region Internal Protected API

    protected abstract HttpMessageHandler CreateDefaultHttpMessageHandler();

    #endregion Internal Protected API

    #region Public API

    public Task<string> Send(string url, string requestData)
    {
      return Send(url, requestData, CancellationToken.None);
    }

    public async Task<string> Send(string url, string requestData, CancellationToken cancellationToken)
    {
      // HttpClient disposes the handler it is given. A new handler is therefore created for each
      // send, and a custom factory must return a fresh instance every time.
      using (var client = new HttpClient(CreateHttpMessageHandler()))
      {
        var requestContent = new StringContent(requestData, Encoding.UTF8);
        // Replaces StringContent's default text/plain content type with text/xml, charset utf-8.
        requestContent.Headers.ContentType = new MediaTypeHeaderValue("text/xml") { CharSet = "utf-8" };

        HttpResponseMessage responseMessage = await client.PostAsync(url, requestContent, cancellationToken);

        // The body text is returned as is, without looking at the HTTP status code.
        string result = await responseMessage.Content.ReadAsStringAsync();
        return result;
      }
    }

    protected HttpMessageHandler CreateHttpMessageHandler()
    {
      return CustomHttpMessageHandlerFactory?.Invoke() ?? CreateDefaultHttpMessageHandler();
    }

    #endregion Public API
  }
}
