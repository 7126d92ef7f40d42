// Stand-in for ServiceStack.Interfaces' IPut (not served): marks a request DTO that is sent as HTTP PUT.
namespace ServiceStack
{
    public interface IPut
    {
    }
}
