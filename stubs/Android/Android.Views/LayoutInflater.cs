// Stand-in for Mono.Android's Android.Views.LayoutInflater: inflates the app's own layout resources
// into a tree of views. A layout id is found by name in the app's Resource.Layout class, the
// layout itself in the assembly's embedded "layout/<name>.xml" (as aapt reads it from
// Resources/layout); each element becomes the view type it names (Android's short names, or a full
// class name), and "@+id/name" takes its value from Resource.Id.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Runtime;

namespace Android.Views
{
    [Register("android/view/LayoutInflater", DoNotGenerateAcw = true)]
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        static readonly string[] WidgetNamespaces = { "Android.Widget", "Android.Webkit", "Android.Views" };

        readonly Context context;

        public LayoutInflater(Context context) { this.context = context; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root)
        {
            var (assembly, name) = FindResource("Layout", resource)
                ?? throw new InvalidOperationException("No layout resource 0x" + resource.ToString("x8"));
            var streamName = assembly.GetManifestResourceNames().FirstOrDefault(n => n.Replace('\\', '/').EndsWith("layout/" + name + ".xml", StringComparison.OrdinalIgnoreCase)
                || n.EndsWith("layout." + name + ".xml", StringComparison.OrdinalIgnoreCase))
                ?? throw new InvalidOperationException("Layout " + name + " is not embedded in " + assembly.GetName().Name);
            using var stream = assembly.GetManifestResourceStream(streamName);
            var view = Create(XDocument.Load(stream).Root, assembly);
            root?.AddView(view);
            return view;
        }

        View Create(XElement element, Assembly assembly)
        {
            var type = ViewType(element.Name.LocalName) ?? throw new InvalidOperationException("Unknown view " + element.Name.LocalName);
            var view = (View)Activator.CreateInstance(type, context);
            var id = (string)element.Attribute(AndroidNs + "id");
            if (id != null && id.Contains("/"))
                view.Id = FindId(assembly, id.Substring(id.IndexOf('/') + 1));
            if (view is ViewGroup group)
                foreach (var child in element.Elements())
                    group.AddView(Create(child, assembly));
            return view;
        }

        static Type ViewType(string tag)
        {
            var names = tag.Contains('.') ? new[] { tag } : WidgetNamespaces.Select(n => n + "." + tag).ToArray();
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                foreach (var name in names)
                {
                    var type = assembly.GetType(name, false, ignoreCase: true);
                    if (type != null && typeof(View).IsAssignableFrom(type))
                        return type;
                }
            return null;
        }

        static IEnumerable<Type> ResourceClasses(string kind) =>
            AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic)
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
                .Where(t => t.Name == kind && t.DeclaringType?.Name == "Resource");

        static (Assembly, string)? FindResource(string kind, int value)
        {
            foreach (var type in ResourceClasses(kind))
                foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
                    if (field.FieldType == typeof(int) && (int)field.GetValue(null) == value)
                        return (type.Assembly, field.Name);
            return null;
        }

        static int FindId(Assembly assembly, string name)
        {
            var field = ResourceClasses("Id").OrderBy(t => t.Assembly == assembly ? 0 : 1)
                .Select(t => t.GetField(name, BindingFlags.Public | BindingFlags.Static)).FirstOrDefault(f => f != null);
            return field == null ? View.NoId : (int)field.GetValue(null);
        }
    }
}
