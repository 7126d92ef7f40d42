// Stand-in for Mono.Android's Android.Runtime.Extensions: JavaCast gives a Java object as another of
// its Java types. Here every Java object is its .NET object, so the cast is a .NET cast (null when the
// object is not of that type).
namespace Android.Runtime
{
    public static class Extensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
        {
            return instance as TResult;
        }
    }
}
