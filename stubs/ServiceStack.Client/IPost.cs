// Stand-in for ServiceStack.Interfaces' IPost (not served): marks a request DTO that is sent as HTTP POST.
namespace ServiceStack
{
    public interface IPost
    {
    }
}
