// Stands in for MvvmCross: the static entry point to the IoC container.
using MvvmCross.IoC;

namespace MvvmCross
{
    public static class Mvx
    {
        /// <summary>The container that the setup created, or a new one when none exists yet.</summary>
        public static IMvxIoCProvider IoCProvider => MvxIoCContainer.Instance ?? MvxIoCContainer.Initialize();
    }
}
