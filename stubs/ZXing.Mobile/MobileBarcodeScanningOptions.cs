// Stand-in for ZXing.Net.Mobile's MobileBarcodeScanningOptions (not served): how the camera scanner reads codes.
using System.Collections.Generic;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        /// <summary>Milliseconds between two results of a continuous scan.</summary>
        public int DelayBetweenContinuousScans { get; set; }

        public int InitialDelayBeforeAnalyzingFrames { get; set; }

        public int DelayBetweenAnalyzingFrames { get; set; }

        public bool? TryHarder { get; set; }

        public bool? TryInverted { get; set; }

        public bool DisableAutofocus { get; set; }

        public bool UseNativeScanning { get; set; }

        public bool? PureBarcode { get; set; }

        public bool? AutoRotate { get; set; }

        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();

        public CameraResolutionSelectorDelegate CameraResolutionSelector { get; set; }
    }
}
