/*
 * Provides a typed base for MvvmCross value combiners. It reads every binding source step, keeps
 * the values of type TParam in step order, and passes that list to the subclass's Combine. A
 * subclass can refuse through CanCombine, and the binding then receives DoNothing instead of a
 * result.
 */
using System.Collections.Generic;
using MvvmCross.Binding.Bindings.SourceSteps;
using MvvmCross.Binding.Combiners;
using MvvmCross.Converters;

namespace Pohoda.Core.Combiners
{
    public abstract class GenericValueCombinerBase<TParam, TResult> : MvxValueCombiner
    {
        protected abstract TResult Combine(List<TParam> stepValues);

        /// <summary>
        /// Always returns true. The output is either DoNothing, when CanCombine refuses, or
        /// whatever Combine builds from the kept values.
        /// </summary>
        public override bool TryGetValue(IEnumerable<IMvxSourceStep> steps, out object value)
        {
            var stepValues = new List<TParam>();

            foreach (IMvxSourceStep step in steps)
            {
                object sourceValue = step.GetValue();

                if (sourceValue == MvxBindingConstant.DoNothing)
                {
                    value = MvxBindingConstant.DoNothing;
                    continue;
                }

                if (sourceValue == MvxBindingConstant.UnsetValue)
                {
                    value = MvxBindingConstant.UnsetValue;
                    continue;
                }

                TParam param;

                // A null value fails this type test, so null steps are dropped just like binding
                // markers and values of another type.
                if (sourceValue is TParam parameter)
                {
                    param = parameter;
                }
                else
                {
                    value = MvxBindingConstant.UnsetValue;
                    continue;
                }

                stepValues.Add(param);
            }

            // The list may be shorter than the number of steps, or empty, because skipped steps
            // are not added; the default CanCombine accepts any list.
            if (!CanCombine(stepValues))
            {
                value = MvxBindingConstant.DoNothing;
                return true;
            }

            value = Combine(stepValues);
            return true;
        }

        protected virtual bool CanCombine(List<TParam> stepValues)
        {
            return true;
        }
    }
}
