// Part of the Android host stand-in: the app's resources as aapt would pack them. Ids and names come
// from the "Resource" classes of the loaded assemblies (Resource.Layout, .Id, .String, ...); the
// resources themselves are the XML files embedded from Resources/<folder>/ (layout, menu, values).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Android.Content.Res
{
    internal static class ResourceTable
    {
        internal static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        static IEnumerable<Type> ResourceClasses(string kind) =>
            AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic)
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
                .Where(t => t.Name == kind && t.DeclaringType?.Name == "Resource");

        internal static (Assembly Assembly, string Name)? FindName(string kind, int value)
        {
            foreach (var type in ResourceClasses(kind))
                foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
                    if (field.FieldType == typeof(int) && (int)field.GetValue(null) == value)
                        return (type.Assembly, field.Name);
            return null;
        }

        internal static int FindId(Assembly preferred, string kind, string name)
        {
            var field = ResourceClasses(kind).OrderBy(t => t.Assembly == preferred ? 0 : 1)
                .Select(t => t.GetField(name, BindingFlags.Public | BindingFlags.Static)).FirstOrDefault(f => f != null);
            return field == null ? -1 : (int)field.GetValue(null);
        }

        /// <summary>"@+id/name" or "@string/name" → the id from the matching Resource class.</summary>
        internal static int FindReference(Assembly preferred, string reference)
        {
            if (reference == null || !reference.StartsWith("@"))
                return -1;
            var slash = reference.IndexOf('/');
            // Only "@kind/name" and "@+kind/name" are resolved. A platform reference such as
            // "@android:string/ok" gives the kind "Android:string", which no Resource class has,
            // so the result is -1, whereas Android resolves it.
            var kind = reference.Substring(reference.StartsWith("@+") ? 2 : 1, slash - (reference.StartsWith("@+") ? 2 : 1));
            return FindId(preferred, char.ToUpperInvariant(kind[0]) + kind.Substring(1), reference.Substring(slash + 1));
        }

        internal static XDocument Load(string folder, string kind, int id)
        {
            var (assembly, name) = FindName(kind, id) ?? throw new Resources.NotFoundException("No " + folder + " resource 0x" + id.ToString("x8"));
            var streamName = assembly.GetManifestResourceNames().FirstOrDefault(n => n.Replace('\\', '/').EndsWith(folder + "/" + name + ".xml", StringComparison.OrdinalIgnoreCase)
                || n.EndsWith(folder + "." + name + ".xml", StringComparison.OrdinalIgnoreCase))
                ?? throw new Resources.NotFoundException(folder + "/" + name + ".xml is not embedded in " + assembly.GetName().Name);
            using var stream = assembly.GetManifestResourceStream(streamName);
            return XDocument.Load(stream, LoadOptions.None);
        }

        /// <summary>The "values" resources of kind (string, color, dimen, string-array, ...) by name.</summary>
        internal static XElement Value(string element, string kind, int id)
        {
            var (assembly, name) = FindName(kind, id) ?? throw new Resources.NotFoundException("No " + kind + " resource 0x" + id.ToString("x8"));
            // Only unqualified values folders are read, and the first one holding the name wins. A
            // path like "values-de/strings.xml" contains neither "values/" nor "values.", so no
            // locale picks a value as on Android.
            foreach (var streamName in assembly.GetManifestResourceNames().Where(n => n.Replace('\\', '/').Contains("values/") || n.Contains("values.")))
            {
                using var stream = assembly.GetManifestResourceStream(streamName);
                var found = XDocument.Load(stream).Root?.Elements(element).FirstOrDefault(e => (string)e.Attribute("name") == name);
                if (found != null)
                    return found;
            }
            throw new Resources.NotFoundException(kind + " " + name + " has no value in " + assembly.GetName().Name);
        }
    }
}
