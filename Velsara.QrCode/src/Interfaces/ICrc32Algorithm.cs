/*
 * Abstracts a CRC-32 computation that returns its hash as a byte array.
 */
namespace Velsara.QrCode.Interfaces
{
    public interface ICrc32Algorithm
    {
        byte[] ComputeHash(byte[] data);
    }
}
