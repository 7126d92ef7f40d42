/*
 * Converts BMP image bytes to PNG bytes.
 */
namespace Pohoda.Core.Services
{
    public interface IImageConvertorService
    {
        byte[] ConvertBmpToPng(byte[] bmpImageBytes);
    }
}
