// Stands in for MvvmCross: base of value combiners; one that is not overridden gives no value.
using System.Collections.Generic;
using MvvmCross.Binding.Bindings.SourceSteps;
using MvvmCross.Converters;

namespace MvvmCross.Binding.Combiners
{
    public abstract class MvxValueCombiner : IMvxValueCombiner
    {
        public virtual bool TryGetValue(IEnumerable<IMvxSourceStep> steps, out object value)
        {
            value = MvxBindingConstant.UnsetValue;
            return false;
        }
    }
}
