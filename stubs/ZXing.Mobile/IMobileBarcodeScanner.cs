// Stand-in for ZXing.Net.Mobile's IMobileBarcodeScanner (not served): the camera barcode scanner (a device).
using System;

namespace ZXing.Mobile
{
    public interface IMobileBarcodeScanner
    {
        /// <summary>Shows the camera and reports every barcode read until Cancel.</summary>
        void ScanContinuously(MobileBarcodeScanningOptions options, Action<Result> scanHandler);

        void Torch(bool on);

        void Cancel();
    }
}
