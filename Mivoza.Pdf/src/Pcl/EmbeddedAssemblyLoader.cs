using System;
using System.Reflection;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Loads the embedded assembly and resolves its resources.
    /// </summary>
    internal class EmbeddedAssemblyLoader
    {
        private static readonly Assembly embeddedAssembly;

        /// <summary>
        /// The handlers are registered before the load below, so that load can be satisfied through
        /// OnAssemblyResolve.
        /// </summary>
        static EmbeddedAssemblyLoader()
        {
            // Resolve resources and assemblies from the embedded assembly.
            AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;

            // Load the embedded assembly.
            var assembly = Assembly.GetExecutingAssembly();
            var resourceName = GetResourceName(assembly);
            // Loading by resource name fires AssemblyResolve, which supplies the decoded bytes.
            embeddedAssembly = Assembly.Load(resourceName);
        }

        public EmbeddedAssemblyLoader()
        {
        }

        /// <summary>
        /// Empty on purpose: calling it forces the static constructor to run.
        /// </summary>
        internal static void Initialize()
        {
        }

        /// <summary>
        /// Loads the embedded assembly when it is requested.
        /// </summary>
        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            var assembly = Assembly.GetExecutingAssembly();
            var name = GetResourceName(assembly);
            // Matching by prefix also accepts full display names that begin with the resource
            // name.
            if (args.Name.StartsWith(name))
            {
                var stream = assembly.GetManifestResourceStream(name);

                // The resource stream is decoded by FormatFile before loading; the result is not
                // cached, so each matching request decodes and loads again.
                byte[] assemblyBytes = SolutionHelper.FormatFile(97L, stream);
                return Assembly.Load(assemblyBytes);
            }
            return null;
        }

        /// <summary>
        /// Gets the resource name of the embedded assembly.
        /// </summary>
        /// <param name="assembly">Assembly that holds the resource.</param>
        /// <returns>The resource name.</returns>
        private static string GetResourceName(Assembly assembly)
        {
            // The display name is cut at the first comma to keep only the simple assembly name.
            var name = assembly.FullName;
            var index = name.IndexOf(',');
            if (index >= 0)
            {
                name = name.Substring(0, index);
            }
            return name + Convert.ToChar(38);
        }

        private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
        {
            // Returns null while the embedded assembly has not been loaded yet.
            if (EmbeddedAssemblyLoader.embeddedAssembly == null)
                return EmbeddedAssemblyLoader.embeddedAssembly;
            // A resource is answered from the embedded assembly only if its name matches exactly.
            foreach (var resourceName in EmbeddedAssemblyLoader.embeddedAssembly.GetManifestResourceNames())
                if (resourceName == args.Name)
                    return EmbeddedAssemblyLoader.embeddedAssembly;
            return null;
        }
    }
}
