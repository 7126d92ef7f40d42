// Stands in for MvvmCross: one source of a combined binding, giving its current value.
namespace MvvmCross.Binding.Bindings.SourceSteps
{
    public interface IMvxSourceStep
    {
        object GetValue();
    }
}
