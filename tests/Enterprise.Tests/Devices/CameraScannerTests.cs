using System.Linq;
using Android.App;
using Enterprise.Tests.Core;
using Pohoda.Core;
using Pohoda.Core.ViewModels.Documents.SaleVoucher;
using Pohoda.Droid;
using Pohoda.Droid.Views.Documents;
using Pohoda.Droid.Views.Pickers;
using Xunit;

namespace Enterprise.Tests.Devices
{
    /// <summary>The camera barcode scanner of the item template picker, on a phone without a camera.</summary>
    [Collection(StartedProgramCollection.Name)]
    public class CameraScannerTests
    {
        private readonly StartedProgram program;

        public CameraScannerTests(StartedProgram program)
        {
            this.program = program;
        }

        private Phone.Phone Phone => program.Phone;

        [Fact]
        public void TheItemPickersScanReadsNothingWithoutACameraAndTheItemIsPickedByHand()
        {
            program.OpenCompany();
            DeviceScreens.OpenFromMenu(Phone, SharedStrings.InvoicePRList);
            Phone.Shown<SaleVoucherListViewModel>();
            Phone.Tap(Resource.Id.fab);
            Phone.Screen<SaleVoucherActivity>();
            var voucher = Phone.Shown<SaleVoucherViewModel>();
            Phone.TapText(SharedStrings.DocDetailItems);
            Phone.Tap(Resource.Id.pickItemTemplateCommandFab);
            var picker = Phone.Screen<ItemTemplatePickerActivity>();

            Phone.TapMenu(Resource.Id.action_camera_scanner); // the scan action that the picker offers (the scanner allowed, by default)

            var warning = Phone.Dialog(); // the phone has no camera
            Assert.Equal((SharedStrings.Warning, SharedStrings.CameraScannerFeatureWarning), (warning.Title, warning.Message));
            Phone.Answer(DialogButtonType.Negative); // its Close button
            Assert.Same(picker, Phone.Activity);
            Assert.True(string.IsNullOrEmpty(picker.ViewModel.Keyword)); // nothing read into the search
            Phone.TapText("Káva zrnková 1 kg");
            Phone.TapMenu(Resource.Id.action_savetemplate);
            Phone.Screen<SaleVoucherActivity>();
            Phone.Until(() => voucher.Data.Items.Any(item => item.Text == "Káva zrnková 1 kg"), "the item picked by hand on the voucher");
        }
    }
}
