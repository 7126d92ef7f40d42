// Stands in for MvvmCross: the registry of named value converters that Setup fills.
using System;
using System.Collections.Generic;
using System.Reflection;
using MvvmCross.IoC;

namespace MvvmCross.Converters
{
    /// <summary>
    /// Keeps converters by case-sensitive name under a lock; a repeated name replaces the earlier
    /// one, and an absent name finds null.
    /// </summary>
    public class MvxValueConverterRegistry : IMvxValueConverterRegistry
    {
        private readonly Dictionary<string, IMvxValueConverter> converters = new Dictionary<string, IMvxValueConverter>();

        public void AddOrOverwrite(string name, IMvxValueConverter converter)
        {
            lock (converters)
            {
                converters[name] = converter;
            }
        }

        public void AddOrOverwriteFrom(Assembly assembly)
        {
            foreach (var type in assembly.CreatableTypes())
            {
                if (typeof(IMvxValueConverter).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    AddOrOverwrite(MvxNamedInstances.NameWithoutSuffix(type, "ValueConverter", "Converter"),
                        (IMvxValueConverter)Activator.CreateInstance(type));
                }
            }
        }

        public IMvxValueConverter Find(string name)
        {
            lock (converters)
            {
                return converters.TryGetValue(name, out var converter) ? converter : null;
            }
        }
    }
}
