// Stands in for MvvmCross: the naming rule of registries filled from an assembly (a type is
// registered under its name less a known suffix).
using System;

namespace MvvmCross.IoC
{
    internal static class MvxNamedInstances
    {
        public static string NameWithoutSuffix(Type type, params string[] suffixes)
        {
            var name = type.Name;
            foreach (var suffix in suffixes)
            {
                if (name.EndsWith(suffix, StringComparison.Ordinal) && name.Length > suffix.Length)
                {
                    return name.Substring(0, name.Length - suffix.Length);
                }
            }
            return name;
        }
    }
}
