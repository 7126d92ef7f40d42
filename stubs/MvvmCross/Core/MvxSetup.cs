// Stands in for MvvmCross: the platform-neutral start-up sequence. The platform setup builds on it
// (the presenter, the application instance, the platform's views and bindings).
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Extensions.Logging;
using MvvmCross.Base;
using MvvmCross.Binding.Combiners;
using MvvmCross.Converters;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Core
{
    public abstract class MvxSetup
    {
        public bool IsInitialized { get; private set; }

        /// <summary>Runs the whole start-up sequence once.</summary>
        public virtual void Initialize()
        {
            if (IsInitialized)
            {
                return;
            }

            InitializePrimary();
            InitializeSecondary();
            IsInitialized = true;
        }

        /// <summary>The container, logging, then the first-chance hook.</summary>
        public virtual void InitializePrimary()
        {
            var iocProvider = InitializeIoC();

            var loggerFactory = CreateLogFactory();
            if (loggerFactory != null)
            {
                iocProvider.RegisterSingleton(loggerFactory);
            }

            var loggerProvider = CreateLogProvider();
            if (loggerProvider != null)
            {
                iocProvider.RegisterSingleton(loggerProvider);
            }

            InitializeFirstChance(iocProvider);
        }

        /// <summary>
        /// The messenger, the presenter and view dispatcher, view model loading and navigation,
        /// the converter and combiner registries, the application, then the last-chance hook.
        /// </summary>
        public virtual void InitializeSecondary()
        {
            var iocProvider = Mvx.IoCProvider;

            iocProvider.LazyConstructAndRegisterSingleton<IMvxMessenger, MvxMessengerHub>();

            iocProvider.RegisterSingleton(CreateViewPresenter());
            var viewDispatcher = CreateViewDispatcher();
            iocProvider.RegisterSingleton(viewDispatcher);
            iocProvider.RegisterSingleton<IMvxMainThreadAsyncDispatcher>(viewDispatcher);

            iocProvider.RegisterSingleton<IMvxViewModelLoader>(new MvxViewModelLoader(iocProvider));
            iocProvider.LazyConstructAndRegisterSingleton<IMvxNavigationService, MvxNavigationService>();

            var valueConverterRegistry = new MvxValueConverterRegistry();
            iocProvider.RegisterSingleton<IMvxValueConverterRegistry>(valueConverterRegistry);
            FillValueConverters(valueConverterRegistry);
            iocProvider.RegisterSingleton<IMvxValueCombinerRegistry>(new MvxValueCombinerRegistry());

            var application = CreateApp(iocProvider);
            iocProvider.RegisterSingleton(application);
            application.Initialize();

            InitializeLastChance(iocProvider);
        }

        /// <summary>Creates the shared container, which Mvx.IoCProvider then returns.</summary>
        protected virtual IMvxIoCProvider InitializeIoC() => MvxIoCContainer.Initialize();

        protected virtual void InitializeFirstChance(IMvxIoCProvider iocProvider)
        {
        }

        protected virtual void InitializeLastChance(IMvxIoCProvider iocProvider)
        {
        }

        protected abstract ILoggerProvider CreateLogProvider();

        protected abstract ILoggerFactory CreateLogFactory();

        protected abstract IMvxApplication CreateApp(IMvxIoCProvider iocProvider);

        protected abstract IMvxViewPresenter CreateViewPresenter();

        /// <summary>A dispatcher that runs on the calling thread; a platform with a UI thread overrides it.</summary>
        protected virtual IMvxViewDispatcher CreateViewDispatcher()
            => new MvxViewDispatcher(Mvx.IoCProvider.Resolve<IMvxViewPresenter>());

        protected virtual IEnumerable<Assembly> ValueConverterAssemblies => new[] { typeof(MvxValueConverter).Assembly };

        /// <summary>Registers the converters of every assembly in ValueConverterAssemblies.</summary>
        protected virtual void FillValueConverters(IMvxValueConverterRegistry registry)
        {
            foreach (var assembly in ValueConverterAssemblies)
            {
                registry.AddOrOverwriteFrom(assembly);
            }
        }
    }
}
