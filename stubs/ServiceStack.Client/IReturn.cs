// Stand-in for ServiceStack.Interfaces' IReturn (not served): marks a request DTO that has a reply.
namespace ServiceStack
{
    public interface IReturn
    {
    }
}
