/*
 * Tests two value converters directly, with no collection attribute and no started program: the
 * sync status text shown for each ItemSyncStatus, and a price formatted for an editable field
 * under Czech and Slovak cultures.
 */
using System.Globalization;
using Pohoda.Core;
using Pohoda.Core.Converters;
using Pohoda.Core.DataModels.Enums;
using Xunit;

namespace Enterprise.Tests.Core.ViewModels
{
    public class ViewModelGlueTests
    {
        [Fact]
        public void DocumentListShowsSyncStatusTextByItsSyncState()
        {
            var converter = new DocumentSynchronizationStatusTextValueConverter();
            // A local function keeps each assert to one status; the converter's object result is
            // cast to string.
            string Text(ItemSyncStatus status) => (string)converter.Convert(status, typeof(string), null, CultureInfo.InvariantCulture);

            // CHANGED maps to the error text, and OK and DELETED share the synchronized text.
            Assert.Equal(SharedStrings.SyncErrorOnApi, Text(ItemSyncStatus.CHANGED));
            Assert.Equal(SharedStrings.AlrightSynchronizedToApi, Text(ItemSyncStatus.OK));
            Assert.Equal(SharedStrings.AlrightSynchronizedToApi, Text(ItemSyncStatus.DELETED));
            Assert.Equal(SharedStrings.NotYetSynchronizedToApi, Text(ItemSyncStatus.NEW));
        }

        [Theory]
        [InlineData("cs-CZ")]
        [InlineData("sk-SK")]
        public void ASavedPriceIsShownInItsFieldAsCurrencyWithoutTheHomeCurrencysShortcut(string name)
        {
            var thread = System.Threading.Thread.CurrentThread;
            var (culture, uiCulture) = (thread.CurrentCulture, thread.CurrentUICulture);
            // Both the culture and the UI culture of the current thread are switched and then
            // restored in finally, so later tests on this thread keep their culture.
            thread.CurrentCulture = thread.CurrentUICulture = CultureInfo.CreateSpecificCulture(name);
            try
            {
                // Both cultures format with a decimal comma and two places, and the expected text
                // has no currency shortcut.
                Assert.Equal("150,00", new PriceEditableValueConverter().Convert(150m, typeof(string), true, thread.CurrentUICulture));
            }
            finally
            {
                (thread.CurrentCulture, thread.CurrentUICulture) = (culture, uiCulture);
            }
        }
    }
}
