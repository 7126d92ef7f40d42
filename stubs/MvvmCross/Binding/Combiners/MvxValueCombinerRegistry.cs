// Stands in for MvvmCross: the registry of named value combiners that Setup fills.
using System;
using System.Collections.Generic;
using System.Reflection;
using MvvmCross.IoC;

namespace MvvmCross.Binding.Combiners
{
    public class MvxValueCombinerRegistry : IMvxValueCombinerRegistry
    {
        private readonly Dictionary<string, IMvxValueCombiner> combiners = new Dictionary<string, IMvxValueCombiner>();

        public void AddOrOverwrite(string name, IMvxValueCombiner combiner)
        {
            lock (combiners)
            {
                combiners[name] = combiner;
            }
        }

        public void AddOrOverwriteFrom(Assembly assembly)
        {
            foreach (var type in assembly.CreatableTypes())
            {
                if (typeof(IMvxValueCombiner).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    AddOrOverwrite(MvxNamedInstances.NameWithoutSuffix(type, "ValueCombiner", "Combiner"),
                        (IMvxValueCombiner)Activator.CreateInstance(type));
                }
            }
        }

        public IMvxValueCombiner Find(string name)
        {
            lock (combiners)
            {
                return combiners.TryGetValue(name, out var combiner) ? combiner : null;
            }
        }
    }
}
