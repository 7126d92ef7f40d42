// Stand-in for ServiceStack.Interfaces' IReturnVoid (not served): the request DTO has no reply body.
namespace ServiceStack
{
    public interface IReturnVoid : IReturn
    {
    }
}
