/*
 * Extends the ZXing mobile barcode scanner with a custom overlay setup and an analysis toggle.
 */
using ZXing.Mobile;

namespace Pohoda.Core.Services.CameraScanner
{
    public interface ICameraScanner :
        IMobileBarcodeScanner
    {
        void CreateWithCustomOverlay();

        void ToggleAnalysis();
    }
}
