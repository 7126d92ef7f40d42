// Stand-in for ZXing.Net.Mobile's CameraResolution (not served): a size the camera can take pictures in.
namespace ZXing.Mobile
{
    public class CameraResolution
    {
        public int Width { get; set; }

        public int Height { get; set; }
    }
}
