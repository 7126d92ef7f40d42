// Stand-in for ServiceStack.Interfaces' IGet (not served): marks a request DTO that is sent as HTTP GET.
namespace ServiceStack
{
    public interface IGet
    {
    }
}
