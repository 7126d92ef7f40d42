// Stands in for MvvmCross: the named value combiners that bindings look up.
using System.Reflection;

namespace MvvmCross.Binding.Combiners
{
    public interface IMvxValueCombinerRegistry
    {
        void AddOrOverwrite(string name, IMvxValueCombiner combiner);

        /// <summary>Adds every creatable combiner of the assembly under its name less "ValueCombiner" or "Combiner".</summary>
        void AddOrOverwriteFrom(Assembly assembly);

        IMvxValueCombiner Find(string name);
    }
}
