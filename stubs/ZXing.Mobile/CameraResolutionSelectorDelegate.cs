// Stand-in for ZXing.Net.Mobile's CameraResolutionSelectorDelegate (not served): picks one of the
// camera's resolutions (null leaves the choice to the scanner).
using System.Collections.Generic;

namespace ZXing.Mobile
{
    public delegate CameraResolution CameraResolutionSelectorDelegate(List<CameraResolution> availableResolutions);
}
