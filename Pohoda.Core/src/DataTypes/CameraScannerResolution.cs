/*
 * Holds a camera or scanner resolution; Value and ToString render it as width x height, so 1280
 * and 720 give "1280x720".
 */
namespace Pohoda.Core.DataTypes
{
    public class CameraScannerResolution
    {
        public int Width { get; set; }

        public int Height { get; set; }

        public string Value => $"{Width}x{Height}";

        public override string ToString() => Value;
    }
}
