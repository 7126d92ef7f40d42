// Stand-in for MvvmCross.Platforms.Android.Core (MvxAndroidSetup, MvxAndroidSetup<TApplication>,
// MvxAndroidSetupSingleton) and IMvxAndroidCurrentTopActivity: the Android setup runs MvxSetup's
// start-up with the application context, registers the Android view presenter, the current top
// activity, the binding target factories (Android's own, then the app's) and the view dispatcher
// (MvxAndroidViewDispatcher), which runs main-thread work on the main looper.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Widget;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Core;
using MvvmCross.IoC;
using MvvmCross.Platforms.Android.Binding.Target;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Platforms.Android
{
    public interface IMvxAndroidCurrentTopActivity
    {
        Activity Activity { get; }
    }

    internal sealed class MvxAndroidCurrentTopActivity : IMvxAndroidCurrentTopActivity
    {
        /// <summary>
        /// Xamarin.Essentials supplies the activity here, and it only tracks activities after its
        /// Platform.Init has run, else this is null; MvvmCross itself follows the top activity with
        /// its own activity-lifecycle callbacks.
        /// </summary>
        public Activity Activity => Xamarin.Essentials.Platform.CurrentActivity;
    }
}

namespace MvvmCross.Platforms.Android.Views
{
    /// <summary>Runs main-thread work on Android's main looper: at once when called there, else posted to it.</summary>
    public class MvxAndroidViewDispatcher : MvxViewDispatcher
    {
        public MvxAndroidViewDispatcher(IMvxViewPresenter presenter) : base(presenter) { }

        public override bool IsOnMainThread => global::Android.OS.Looper.MainLooper.IsCurrentThread;

        public override bool RequestMainThreadAction(Action action, bool maskExceptions = true)
        {
            if (IsOnMainThread)
                return base.RequestMainThreadAction(action, maskExceptions);
            // Post returns once the work is queued, so the result says whether it was queued and
            // not how the action went.
            return new global::Android.OS.Handler(global::Android.OS.Looper.MainLooper).Post(() => base.RequestMainThreadAction(action, maskExceptions));
        }
    }
}

namespace MvvmCross.Platforms.Android.Core
{
    public abstract class MvxAndroidSetup : MvxSetup
    {
        public Context ApplicationContext { get; private set; }

        public virtual void PlatformInitialize(Context applicationContext) => ApplicationContext = applicationContext;

        protected virtual IEnumerable<Assembly> AndroidViewAssemblies => new[] { GetType().Assembly };

        protected override IEnumerable<Assembly> ValueConverterAssemblies => base.ValueConverterAssemblies.Concat(new[] { GetType().Assembly }).Distinct();

        protected override void InitializeFirstChance(IMvxIoCProvider iocProvider)
        {
            iocProvider.RegisterSingleton<IMvxAndroidCurrentTopActivity>(new MvxAndroidCurrentTopActivity());
            var registry = new MvxTargetBindingFactoryRegistry();
            FillTargetFactories(registry);
            iocProvider.RegisterSingleton<IMvxTargetBindingFactoryRegistry>(registry);
            base.InitializeFirstChance(iocProvider);
        }

        protected virtual void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
            // This stub registers only these few view properties, while MvvmCross's Android setup
            // registers many more target bindings for Android views.
            registry.RegisterCustomBindingFactory<TextView>("Text", view => new MvxTextViewTextTargetBinding(view));
            registry.RegisterCustomBindingFactory<CompoundButton>("Checked", view => new MvxCompoundButtonCheckedTargetBinding(view));
            registry.RegisterCustomBindingFactory<global::Android.Views.View>("Click", view => new MvxViewClickBinding(view));
            registry.RegisterCustomBindingFactory<ImageView>("DrawableId", view => new MvxImageViewDrawableIdBinding(view));
            registry.RegisterCustomBindingFactory<global::Android.Views.View>("Visible", view => new MvxViewVisibleBinding(view));
            foreach (var side in new[] { "MarginBottom", "MarginLeft", "MarginRight", "MarginTop" })
                registry.RegisterCustomBindingFactory<global::Android.Views.View>(side, view => new MvxViewMarginTargetBinding(view, side));
        }

        protected override IMvxAndroidViewPresenter CreateViewPresenter() => new MvxAndroidViewPresenter(AndroidViewAssemblies);

        protected override IMvxViewDispatcher CreateViewDispatcher() => new MvxAndroidViewDispatcher(Mvx.IoCProvider.Resolve<IMvxViewPresenter>());
    }

    public abstract class MvxAndroidSetup<TApplication> : MvxAndroidSetup where TApplication : class, IMvxApplication, new()
    {
        protected override IMvxApplication CreateApp(IMvxIoCProvider iocProvider) => iocProvider.IoCConstruct<TApplication>();
    }

    /// <summary>
    /// The app's one setup: the MvxAndroidSetup class of the app assembly (the splash screen's), or,
    /// before a splash screen named it, of the loaded assemblies (the one named "Setup" first). As
    /// MvvmCross's singletons are cleared together, a setup whose container was dropped
    /// (MvxIoCContainer.Reset) is made anew.
    /// </summary>
    public sealed class MvxAndroidSetupSingleton
    {
        static MvxAndroidSetupSingleton instance;

        readonly MvxAndroidSetup setup;
        MvxIoCContainer container;

        MvxAndroidSetupSingleton(MvxAndroidSetup setup) { this.setup = setup; }

        public MvxAndroidSetup Setup => setup;

        public static MvxAndroidSetupSingleton EnsureSingletonAvailable(Context applicationContext, Assembly appAssembly = null)
        {
            if (instance != null && (instance.container == null || instance.container == MvxIoCContainer.Instance))
                return instance;
            var type = (appAssembly == null ? AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic) : new[] { appAssembly })
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
                .Where(t => !t.IsAbstract && typeof(MvxAndroidSetup).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                .OrderBy(t => t.Name == "Setup" ? 0 : 1).FirstOrDefault()
                ?? throw new Exceptions.MvxException("No MvxAndroidSetup class in the loaded assemblies");
            var setup = (MvxAndroidSetup)Activator.CreateInstance(type);
            setup.PlatformInitialize(applicationContext);
            return instance = new MvxAndroidSetupSingleton(setup);
        }

        public void EnsureInitialized()
        {
            setup.Initialize();
            container = MvxIoCContainer.Instance;
        }
    }
}
