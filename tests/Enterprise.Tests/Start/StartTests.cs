/*
 * Starts the app in-process through the host and checks what the launcher leaves behind. It checks
 * the activities shown and their order, the current activity, the login view model's finished
 * initialization, the default culture and registrations in the MvvmCross IoC. The collection
 * disables parallel runs because the setup writes process-wide state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Widget;
using AndroidHost;
using MvvmCross;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Converters;
using MvvmCross.IoC;
using Pohoda.Core.ViewModels;
using Pohoda.Droid;
using Pohoda.Droid.Views;
using Xunit;

namespace Enterprise.Tests.Start
{
    /// <summary>The start runs the app's setup on the shared IoC once per process, so it runs alone.</summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class StartCollection
    {
        /// <summary>
        /// The collection definition and the Collection attribute must use this same name.
        /// </summary>
        public const string Name = "Android start";
    }

    [Collection(StartCollection.Name)]
    public class StartTests
    {
        [Fact]
        public async Task TheLauncherActivityShowsTheLoginActivityWithItsLoginViewModelInitialized()
        {
            // Resetting the IoC container lets the app's setup run again on an empty container.
            MvxIoCContainer.Reset();
            var shown = new List<Activity>();

            // The callback records every activity as it is shown, in order.
            var login = Host.StartApp(shown.Add);

            Assert.NotNull(login);
            Assert.Equal(new[] { typeof(SplashScreen), typeof(LoginActivity) }, shown.Select(activity => activity.GetType()));
            Assert.Same(login, Xamarin.Essentials.Platform.CurrentActivity);
            var viewModel = Assert.IsType<LoginViewModel>(login.ViewModel);
            var initialized = viewModel.RegisterEventForProcessingAfterViewInitialized(() => { });
            // The ten-second delay bounds the wait; if the delay finishes first, Same fails
            // instead of the test hanging.
            Assert.Same(initialized, await Task.WhenAny(initialized, Task.Delay(TimeSpan.FromSeconds(10))));
            Assert.Equal(0, viewModel.LoginStep);
            Assert.Equal("cs-CZ", CultureInfo.DefaultThreadCurrentCulture.Name);
            var converters = Mvx.IoCProvider.Resolve<IMvxValueConverterRegistry>();
            // The named value converters must be registered by the setup.
            Assert.NotNull(converters.Find("Zip"));
            Assert.NotNull(converters.Find("DocumentEkasaIcon"));
            // Creating a binding named PickDate on a new ImageButton shows that the custom target
            // binding is registered.
            Assert.True(Mvx.IoCProvider.Resolve<IMvxTargetBindingFactoryRegistry>().TryCreateBinding(new ImageButton(login), "PickDate", out _));
        }
    }
}
