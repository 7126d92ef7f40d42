// Stand-in for Mono.Android's Android.Content.Res.TypedArray (Context.ObtainStyledAttributes): the
// values of a view's XML attributes named by a styleable (its attribute ids, found by name in the
// app's Resource.Attribute).
using System.Globalization;
using Android.Runtime;
using Android.Util;

namespace Android.Content.Res
{
    [Register("android/content/res/TypedArray", DoNotGenerateAcw = true)]
    public class TypedArray : Java.Lang.Object
    {
        readonly IAttributeSet attrs;
        readonly int[] styleable;

        internal TypedArray(IAttributeSet attrs, int[] styleable)
        {
            this.attrs = attrs;
            this.styleable = styleable;
        }

        string Raw(int index)
        {
            if (attrs == null || index < 0 || index >= styleable.Length)
                return null;
            var name = ResourceTable.FindName("Attribute", styleable[index])?.Name;
            for (int i = 0; name != null && i < attrs.AttributeCount; i++)
                if (attrs.GetAttributeName(i) == name)
                    return attrs.GetAttributeValue(i);
            return null;
        }

        public bool HasValue(int index) => Raw(index) != null;
        public string GetString(int index) => Raw(index);
        public int GetInteger(int index, int defValue) => int.TryParse(Raw(index), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : defValue;
        public int GetInt(int index, int defValue) => GetInteger(index, defValue);
        public bool GetBoolean(int index, bool defValue) => bool.TryParse(Raw(index), out var v) ? v : defValue;
        public void Recycle() { }
    }
}
