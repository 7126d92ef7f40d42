// Stands in for MvvmCross: the named value converters that bindings look up.
using System.Reflection;

namespace MvvmCross.Converters
{
    public interface IMvxValueConverterRegistry
    {
        void AddOrOverwrite(string name, IMvxValueConverter converter);

        /// <summary>Adds every creatable converter of the assembly under its name less "ValueConverter" or "Converter".</summary>
        void AddOrOverwriteFrom(Assembly assembly);

        IMvxValueConverter Find(string name);
    }
}
