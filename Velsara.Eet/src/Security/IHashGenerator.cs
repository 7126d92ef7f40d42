/*
 * SHA-1 and SHA-256 hashing of bytes, returned as raw bytes or strings.
 */
namespace Velsara.Eet.Security
{
    public interface IHashGenerator
    {
        byte[] GenerateSha1(byte[] data);

        string GenerateSha1AsString(byte[] data);

        byte[] GenerateSha256(byte[] data);

        string GenerateSha256AsString(byte[] data);
    }
}
