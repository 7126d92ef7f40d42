// Stand-in for ZXing.Net.Mobile's Android MobileBarcodeScanner (not served): the camera scanner, a
// device. There is no camera here: a scan reports an empty list of camera resolutions to the
// options' selector (on its own thread, as a camera does) and reads no barcode; torch and analysis
// calls have nothing to switch.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Views;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanner : IMobileBarcodeScanner
    {
        public bool UseCustomOverlay { get; set; }

        public View CustomOverlay { get; set; }

        public static void Initialize(Application application)
        {
        }

        public static void Uninitialize(Application application)
        {
        }

        public void ScanContinuously(MobileBarcodeScanningOptions options, Action<Result> scanHandler)
        {
            CameraResolutionSelectorDelegate selector = options?.CameraResolutionSelector;
            if (selector != null)
            {
                Task.Run(() => selector(new List<CameraResolution>()));
            }
        }

        public void Cancel()
        {
        }

        public void Torch(bool on)
        {
        }

        public void ToggleTorch()
        {
        }

        public void PauseAnalysis()
        {
        }

        public void ResumeAnalysis()
        {
        }
    }
}
