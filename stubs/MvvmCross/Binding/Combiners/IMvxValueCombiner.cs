// Stands in for MvvmCross: combines the values of several binding sources into one.
using System.Collections.Generic;
using MvvmCross.Binding.Bindings.SourceSteps;

namespace MvvmCross.Binding.Combiners
{
    public interface IMvxValueCombiner
    {
        bool TryGetValue(IEnumerable<IMvxSourceStep> steps, out object value);
    }
}
