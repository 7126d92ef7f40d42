/*
 * Starts the Slovak app in a new data folder and checks that it reaches the login screen. It also
 * checks the Slovak locale and culture, fiscal module support, and that the container holds the
 * eKasa service and the Slovak VAT calculation. The test then closes the app and deletes the
 * folder.
 */
using System;
using System.Globalization;
using System.IO;
using MvvmCross;
using Pohoda.Core.Constants;
using Pohoda.Core.Ekasa;
using Pohoda.Core.Util;
using Pohoda.Droid.Views;
using Velsara.Calculations.VatCalculation;
using Xunit;

namespace Enterprise.Tests.Start
{
    public class SlovakStartTests
    {
        [Fact]
        public void TheSlovakAppStartsToItsLoginScreenWithTheSlovakLocaleAndItsEkasaServices()
        {
            // A new GUID in the folder name keeps each run's data separate.
            var phone = Phone.Phone.Start(Path.Combine(Path.GetTempPath(), "slovak-start-" + Guid.NewGuid().ToString("N")));

            phone.Screen<LoginActivity>();
            Assert.Equal(ApplicationLocaleEnum.Slovak, AppInfo.Instance.ApplicationLocale);
            Assert.Equal("sk-SK", CultureInfo.DefaultThreadCurrentCulture.Name);
            Assert.True(AppFeatureDetection.IsFiscalModuleSupported);
            Assert.NotNull(Mvx.IoCProvider.Resolve<EkasaService>());
            Assert.IsType<SkStwVatCalculationService>(Mvx.IoCProvider.Resolve<IStwVatCalculationService>());
            phone.Activity.FinishAffinity();
            // An IOException while deleting the folder is ignored, so cleanup cannot fail the
            // test.
            try { Directory.Delete(phone.DataFolder, true); } catch (IOException) { }
        }
    }
}
