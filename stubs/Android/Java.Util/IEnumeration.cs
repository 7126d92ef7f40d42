// Stand-in for Mono.Android's Java.Util.IEnumeration, with an enumeration over managed values.
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Java.Util
{
    [Register("java/util/Enumeration", DoNotGenerateAcw = true)]
    public interface IEnumeration : IJavaObject, IJavaPeerable
    {
        bool HasMoreElements { get; }
        Java.Lang.Object NextElement();
    }

    internal sealed class ListEnumeration : Java.Lang.Object, IEnumeration
    {
        readonly IList<Java.Lang.Object> items;
        int next;

        internal ListEnumeration(IList<Java.Lang.Object> items) { this.items = items; }

        public bool HasMoreElements => next < items.Count;

        public Java.Lang.Object NextElement() =>
            next < items.Count ? items[next++] : throw new NoSuchElementException();
    }

    /// <summary>
    /// Only the parameterless constructor exists here; the library class also takes a message.
    /// </summary>
    [Register("java/util/NoSuchElementException", DoNotGenerateAcw = true)]
    public class NoSuchElementException : Java.Lang.Exception
    {
    }
}
