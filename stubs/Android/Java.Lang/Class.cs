// Stand-in for Mono.Android's Java.Lang.Class: the Java class of a .NET type. Its name is the type's
// full name, under which FragmentFactory.Instantiate finds the type again; there is no JVM class loader.
using Android.Runtime;

namespace Java.Lang
{
    [Register("java/lang/Class", DoNotGenerateAcw = true)]
    public sealed class Class : Object
    {
        readonly System.Type type;

        Class(System.Type type) { this.type = type; }

        public static Class FromType(System.Type type) => new Class(type);

        public string Name => type.FullName;

        public ClassLoader ClassLoader => null;
    }
}
