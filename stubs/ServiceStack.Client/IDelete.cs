// Stand-in for ServiceStack.Interfaces' IDelete (not served): marks a request DTO that is sent as HTTP DELETE.
namespace ServiceStack
{
    public interface IDelete
    {
    }
}
