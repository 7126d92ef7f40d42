// Stand-in for the LZMA SDK's SevenZip.ICodeProgress (the SDK is not served); the project's code
// only ever passes null for it.
namespace SevenZip
{
    public interface ICodeProgress
    {
    }
}
