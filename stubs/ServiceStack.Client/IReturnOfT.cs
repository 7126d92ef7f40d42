// Stand-in for ServiceStack.Interfaces' IReturn<T> (not served): the request DTO's reply is read as T.
namespace ServiceStack
{
    public interface IReturn<T> : IReturn
    {
    }
}
