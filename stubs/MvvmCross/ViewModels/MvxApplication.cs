// Stands in for MvvmCross: base application; Initialize registers its services and app start.
using MvvmCross.IoC;

namespace MvvmCross.ViewModels
{
    public class MvxApplication : IMvxApplication
    {
        public virtual void Initialize()
        {
        }

        /// <summary>IMvxAppStart resolves to one instance of TMvxAppStart, built on first resolve.</summary>
        protected void RegisterCustomAppStart<TMvxAppStart>() where TMvxAppStart : class, IMvxAppStart
            => Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMvxAppStart, TMvxAppStart>();
    }
}
