using System.Globalization;
using AndroidHost;
using MvvmCross;
using Pohoda.Core.Constants;
using Pohoda.Core.Ekasa;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using Velsara.Calculations.VatCalculation;
using Xunit;

namespace Enterprise.Tests.Start
{
    public class SlovakStartTests
    {
        [Fact]
        public void TheSlovakAppStartsToItsLoginScreenWithTheSlovakLocaleAndItsEkasaServices()
        {
            var login = Host.StartApp(activity => { });

            Assert.NotNull(login);
            Assert.IsType<LoginViewModel>(login.ViewModel);
            Assert.Equal(ApplicationLocaleEnum.Slovak, AppInfo.Instance.ApplicationLocale);
            Assert.Equal("sk-SK", CultureInfo.DefaultThreadCurrentCulture.Name);
            Assert.True(AppFeatureDetection.IsFiscalModuleSupported);
            Assert.NotNull(Mvx.IoCProvider.Resolve<EkasaService>());
            Assert.IsType<SkStwVatCalculationService>(Mvx.IoCProvider.Resolve<IStwVatCalculationService>());
        }
    }
}
