// Stand-in for Mono.Android's Android.Views.LayoutInflater: inflates the app's own layout resources
// (ResourceTable) into a tree of views. Each element becomes the view type it names (Android's short
// names, or a full class name), made with its (Context, IAttributeSet) constructor where it has one;
// "android:id" takes its value from Resource.Id, and a text view's "android:text" and
// "android:hint" are set.
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using Java.Interop;

namespace Android.Views
{
    [Register("android/view/LayoutInflater", DoNotGenerateAcw = true)]
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly string[] WidgetNamespaces = { "Android.Widget", "Android.Webkit", "Android.Views" };

        readonly Context context;

        public LayoutInflater(Context context) { this.context = context; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);
        public static LayoutInflater FromContext(Context context) => From(context);

        public Context Context => context;

        /// <summary>Asked first for each element's view; when it gives none, the inflater makes it.</summary>
        public IFactory2 Factory2 { get; set; }

        public LayoutInflater CloneInContext(Context newContext) => new LayoutInflater(newContext) { Factory2 = Factory2 };

        /// <summary>The view that a layout element names, made with its (Context, IAttributeSet) constructor.</summary>
        public View CreateView(string name, string prefix, IAttributeSet attrs)
        {
            var type = ViewType(prefix == null ? name : prefix + name) ?? throw new InflateException("Unknown view " + name);
            // Android requires the (Context, IAttributeSet) constructor; this stub also falls back
            // to a (Context) one.
            return (View)(type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) }) != null
                ? Activator.CreateInstance(type, context, attrs)
                : Activator.CreateInstance(type, context));
        }

        [Register("android/view/LayoutInflater$Factory2", DoNotGenerateAcw = true)]
        public interface IFactory2 : IJavaObject, IJavaPeerable
        {
            View OnCreateView(View parent, string name, Context context, IAttributeSet attrs);
        }

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var (assembly, _) = ResourceTable.FindName("Layout", resource) ?? throw new Resources.NotFoundException("No layout resource 0x" + resource.ToString("x8"));
            var view = Create(ResourceTable.Load("layout", "Layout", resource).Root, assembly);
            if (attachToRoot)
                root?.AddView(view);
            // Always the inflated view here; Android returns the root instead when it attaches to
            // one.
            return view;
        }

        View Create(XElement element, Assembly assembly, View parent = null)
        {
            var attributes = new AttributeSet(element);
            // Tags such as merge, include and fragment get no handling of their own here, unlike
            // Android, so they go to CreateView like any view.
            var view = Factory2?.OnCreateView(parent, element.Name.LocalName, context, attributes) ?? CreateView(element.Name.LocalName, null, attributes);
            var id = ResourceTable.FindReference(assembly, (string)element.Attribute(ResourceTable.AndroidNs + "id"));
            if (id != -1)
                view.Id = id;
            var visibility = (string)element.Attribute(ResourceTable.AndroidNs + "visibility");
            if (visibility != null)
                view.Visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            if (view is Android.Widget.TextView text)
            {
                var value = (string)element.Attribute(ResourceTable.AndroidNs + "text");
                if (value != null)
                    text.Text = Resources.System.Text(value);
                var hint = (string)element.Attribute(ResourceTable.AndroidNs + "hint");
                if (hint != null)
                    text.Hint = Resources.System.Text(hint);
            }
            if (view is ViewGroup group)
                foreach (var child in element.Elements())
                    group.AddView(Create(child, assembly, group));
            return view;
        }

        static Type ViewType(string tag)
        {
            var names = tag.Contains('.') ? new[] { tag } : WidgetNamespaces.Select(n => n + "." + tag).ToArray();
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                foreach (var name in names)
                {
                    // Names match without regard to case here, while Android's class lookup is
                    // case-sensitive.
                    var type = assembly.GetType(name, false, ignoreCase: true);
                    if (type != null && typeof(View).IsAssignableFrom(type) && !type.IsAbstract)
                        return type;
                }
            return null;
        }

        sealed class AttributeSet : Java.Lang.Object, IAttributeSet
        {
            readonly XAttribute[] attributes;

            internal AttributeSet(XElement element) { attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToArray(); }

            public int AttributeCount => attributes.Length;
            public string GetAttributeName(int index) => attributes[index].Name.LocalName;
            public string GetAttributeValue(int index) => attributes[index].Value;
        }
    }

    [Register("android/view/InflateException", DoNotGenerateAcw = true)]
    public class InflateException : Java.Lang.RuntimeException
    {
        public InflateException(string message) : base(message) { }
    }
}
