/*
 * Lazily turns a Java enumeration into a C# sequence of strings, casting each element. Iterating
 * consumes the enumeration, so the result can be walked only once.
 */
using Java.Util;

namespace Pohoda.Droid.Extensions
{
    public static class JavaIEnumerationExtensions
    {
        public static System.Collections.Generic.IEnumerable<string> AsStringEnumerable(this IEnumeration enumeration)
        {
            while (enumeration.HasMoreElements)
            {
                yield return (string)enumeration.NextElement();
            }
        }
    }

}
