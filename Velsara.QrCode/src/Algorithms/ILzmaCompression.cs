/*
 * Contract for compressing a byte array into a new byte array with LZMA.
 */
namespace Velsara.QrCode.Algorithms
{
    public interface ILzmaCompression
  {
        byte[] Encode(byte[] data);
    }
}
