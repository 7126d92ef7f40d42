/*
 * Adapts a Java enumeration into a lazy C# sequence of strings, pulling and casting each element
 * only as the caller iterates.
 */
using System.Collections.Generic;
using Java.Util;

namespace Velsara.ServerCertificateValidation.Droid.Extensions
{
    public static class JavaIEnumerationExtensions
    {
        public static IEnumerable<string> AsStringEnumerable(this IEnumeration enumeration)
        {
            while ((bool)enumeration.HasMoreElements)
                yield return (string)enumeration.NextElement();
        }
    }
}
