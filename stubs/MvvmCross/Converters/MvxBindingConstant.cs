// Stands in for MvvmCross: the special values a converter or combiner returns to say "no value"
// (UnsetValue) or "leave the target as it is" (DoNothing).
namespace MvvmCross.Converters
{
    public static class MvxBindingConstant
    {
        public static readonly object DoNothing = new object();

        public static readonly object UnsetValue = new object();
    }
}
