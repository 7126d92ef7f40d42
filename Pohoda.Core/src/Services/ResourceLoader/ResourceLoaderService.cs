/*
 * Reads resources embedded in the assembly that contains this class, addressing each one by folder
 * and file name. It returns the content as a stream, a byte array, or text read synchronously or
 * asynchronously. The assembly and its name are looked up once and cached. The byte and text
 * readers open the stream through ReadAsStream and dispose it, along with any reader they wrap,
 * once the content is read.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Pohoda.Core.Util;
using ServiceStack;

namespace Pohoda.Core.Services.ResourceLoader
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class ResourceLoaderService : IResourceLoaderService
    {
        private Assembly assembly;
        private string sharedAssemblyName;

        private Assembly Assembly => assembly ??= this.GetType().Assembly;

        private string SharedAssemblyName => sharedAssemblyName ??= Assembly.GetName().Name;

        public Stream ReadAsStream(string folder, string resourceName)
        {
            // For an assembly named Core, folder Fonts and name a.ttf, the lookup is
            // Core.Fonts.a.ttf; GetManifestResourceStream returns null when no embedded resource
            // has that name.
            return this.Assembly.GetManifestResourceStream($"{SharedAssemblyName}.{folder}.{resourceName}");
        }

        public byte[] ReadAsByteArray(string folder, string resourceName)
        {
            using var stream = this.ReadAsStream(folder, resourceName);
            return stream.ReadFully();
        }

        public async Task<string> ReadAsTextAsync(string folder, string resourceName)
        {
            using var stream = this.ReadAsStream(folder, resourceName);
            using var textReader = new StreamReader(stream);
            return await textReader.ReadToEndAsync();
        }

        public string ReadAsText(string folder, string resourceName)
        {
            using var stream = this.ReadAsStream(folder, resourceName);
            using var textReader = new StreamReader(stream);
            return textReader.ReadToEnd();
        }
    }
}
