/*
 * Reads a named resource from a folder as bytes, as a stream or as text, the text both
 * synchronously and asynchronously.
 */
using System.IO;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.ResourceLoader
{
    public interface IResourceLoaderService
    {
        byte[] ReadAsByteArray(string folder, string resourceName);

        Stream ReadAsStream(string folder, string resourceName);

        Task<string> ReadAsTextAsync(string folder, string resourceName);

        string ReadAsText(string folder, string resourceName);
    }
}
