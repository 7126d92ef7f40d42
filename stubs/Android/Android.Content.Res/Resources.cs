// Stand-in for Mono.Android's Android.Content.Res.Resources (with Configuration and DisplayMetrics):
// the app's strings, colours, dimensions, arrays and menus read from its resources (ResourceTable).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Graphics;
using Android.Runtime;

namespace Android.Content.Res
{
    [Register("android/content/res/Resources", DoNotGenerateAcw = true)]
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources System = new Resources();

        public Configuration Configuration { get; } = new Configuration();
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        /// <summary>The id of "@type/name" (or of name with defType), 0 when the app has none.</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            var reference = name.StartsWith("@") ? name : "@" + defType + "/" + name;
            var id = ResourceTable.FindReference(null, reference);
            return id == -1 ? 0 : id;
        }

        public string GetString(int id) => Unescape(ResourceTable.Value("string", "String", id).Value);

        /// <summary>
        /// Conversions and flags are dropped, and each placeholder becomes "{n}" filled with the
        /// argument's ToString. So "%.2f" with an argument printing as 3.14159 gives "3.14159", not
        /// Android's "3.14".
        /// </summary>
        public string GetString(int id, params Java.Lang.Object[] formatArgs) =>
            string.Format(CultureInfo.CurrentCulture, JavaFormat(GetString(id)), formatArgs.Select(a => (object)a?.ToString()).ToArray());

        public string[] GetStringArray(int id) =>
            ResourceTable.Value("string-array", "Array", id).Elements("item").Select(e => Unescape(e.Value)).ToArray();

        /// <summary>An image resource of the app: a blank drawable, as no image is drawn here.</summary>
        public Android.Graphics.Drawables.Drawable GetDrawable(int id) =>
            ResourceTable.FindName("Drawable", id) == null ? throw new NotFoundException("No drawable resource 0x" + id.ToString("x8")) : new Android.Graphics.Drawables.ColorDrawable(Color.Transparent);

        public Color GetColor(int id, Theme theme) => Color.ParseColor(ResourceTable.Value("color", "Color", id).Value.Trim());

        public float GetDimension(int id)
        {
            var text = ResourceTable.Value("dimen", "Dimension", id).Value.Trim();
            var number = new string(text.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            // Only dp, dip and sp are scaled, and sp uses Density rather than Android's
            // font-scaled density. Units such as pt, in and mm are taken as pixels, whereas
            // Android converts them.
            return float.Parse(number, CultureInfo.InvariantCulture) * (text.EndsWith("dp") || text.EndsWith("dip") || text.EndsWith("sp") ? DisplayMetrics.Density : 1f);
        }

        /// <summary>
        /// Math.Round rounds halves to even, so 2.5 gives 2 where Android gives 3. A non-zero size
        /// such as 0.3 gives 0, where Android returns 1.
        /// </summary>
        public int GetDimensionPixelSize(int id) => (int)Math.Round(GetDimension(id));

        internal IEnumerable<(int Id, string Title, string ActionViewClass)> MenuItems(int menuRes) =>
            ResourceTable.Load("menu", "Menu", menuRes).Root.Descendants("item").Select(item => (
                ResourceTable.FindReference(null, (string)item.Attribute(ResourceTable.AndroidNs + "id")),
                Text((string)item.Attribute(ResourceTable.AndroidNs + "title")),
                (string)item.Attributes().FirstOrDefault(a => a.Name.LocalName == "actionViewClass")));

        /// <summary>A literal, or the app's string that "@string/name" names.</summary>
        internal string Text(string value)
        {
            var id = ResourceTable.FindReference(null, value);
            return id == -1 ? value : GetString(id);
        }

        static string Unescape(string value) => value.Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\n", "\n");

        /// <summary>Android's "%1$s" and "%s" placeholders as .NET's "{0}".</summary>
        static string JavaFormat(string format)
        {
            var result = new global::System.Text.StringBuilder();
            int next = 0;
            for (int i = 0; i < format.Length; i++)
            {
                if (format[i] != '%' || i + 1 >= format.Length)
                {
                    result.Append(format[i] == '{' ? "{{" : format[i] == '}' ? "}}" : format[i].ToString());
                    continue;
                }
                if (format[i + 1] == '%')
                {
                    result.Append('%');
                    i++;
                    continue;
                }
                var j = i + 1;
                var digits = new string(format.Skip(j).TakeWhile(char.IsDigit).ToArray());
                int index = next++;
                if (digits.Length > 0 && j + digits.Length < format.Length && format[j + digits.Length] == '$')
                {
                    index = int.Parse(digits) - 1;
                    j += digits.Length + 1;
                }
                while (j < format.Length && !char.IsLetter(format[j]))
                    j++;
                result.Append('{').Append(index).Append('}');
                i = j;
            }
            return result.ToString();
        }

        public class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException(string message) : base(message) { }
        }

        [Register("android/content/res/Resources$Theme", DoNotGenerateAcw = true)]
        public sealed class Theme : Java.Lang.Object
        {
        }
    }

    public enum Orientation
    {
        Undefined = 0,
        Portrait = 1,
        Landscape = 2,
    }

    [Register("android/content/res/Configuration", DoNotGenerateAcw = true)]
    public sealed class Configuration : Java.Lang.Object
    {
        public Orientation Orientation { get; set; } = Orientation.Portrait;
        public Java.Util.Locale Locale { get; set; } = Java.Util.Locale.Default;
    }
}
