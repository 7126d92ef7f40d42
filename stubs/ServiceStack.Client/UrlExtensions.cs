// Stand-in for ServiceStack.Client's UrlExtensions (not served): the relative URL a request DTO is sent to.
namespace ServiceStack
{
    public static class UrlExtensions
    {
        public static string ToPutUrl(this IReturn requestDto)
        {
            return JsonHttpClient.ToRelativeUrl(HttpMethods.Put, requestDto);
        }
    }
}
