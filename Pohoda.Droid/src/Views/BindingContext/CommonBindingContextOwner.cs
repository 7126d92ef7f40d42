using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Pohoda.Droid.Views.BindingContext
{
    /// <summary>
    /// Owns an Android binding context for views that are inflated and bound outside an activity's
    /// or fragment's own context (filter sections, components), so binding sets can be made on it.
    /// </summary>
    public class CommonBindingContextOwner : IMvxBindingContextOwner
    {
        public CommonBindingContextOwner(IMvxAndroidBindingContext androidBindingContext)
        {
            AndroidBindingContext = androidBindingContext;
        }

        public IMvxAndroidBindingContext AndroidBindingContext { get; private set; }

        public IMvxBindingContext BindingContext
        {
            get => AndroidBindingContext;
            set => AndroidBindingContext = (IMvxAndroidBindingContext)value;
        }
    }
}
