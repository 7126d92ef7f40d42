/*
 * Builds a view in the given context, binds it through the binding context owner and returns it.
 */
using Android.Content;
using Android.Views;
using Pohoda.Droid.Views.BindingContext;

namespace Pohoda.Droid.Views.Components;

public interface IProFunctionInformationComponent
{
    View CreateViewAndBind(Context context, CommonBindingContextOwner bindingOwner);
}
