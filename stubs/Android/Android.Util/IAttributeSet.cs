// Stand-in for Mono.Android's Android.Util.IAttributeSet: the XML attributes a view is inflated with.
using Android.Runtime;
using Java.Interop;

namespace Android.Util
{
    [Register("android/util/AttributeSet", DoNotGenerateAcw = true)]
    public interface IAttributeSet : IJavaObject, IJavaPeerable
    {
        int AttributeCount { get; }
        string GetAttributeName(int index);
        string GetAttributeValue(int index);
    }
}
