using Android.Content;
using Android.Views;
using Android.Widget;
using Pohoda.Core;
using Pohoda.Core.Util;
using Pohoda.Droid.Views.BindingContext;

namespace Pohoda.Droid.Views.Components;

/// <summary>
/// The information that a function is a PRO one, which the company's licence does not include: shown on the screen
/// that offers the function while the licence lacks it, hidden otherwise.
/// </summary>
[IocRegisterIncludingInterfacesAsSingleton]
public class ProFunctionInformationComponent : IProFunctionInformationComponent
{
    public View CreateViewAndBind(Context context, CommonBindingContextOwner bindingOwner)
    {
        return new TextView(context)
        {
            Text = SharedStrings.ProFunctionInfo,
            Visibility = AppFeatureDetection.AreRegistrationNumbersSupported ? ViewStates.Gone : ViewStates.Visible,
        };
    }
}
