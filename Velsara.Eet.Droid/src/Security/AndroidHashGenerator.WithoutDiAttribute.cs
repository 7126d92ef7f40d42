/*
 * Computes SHA-256 and SHA-1 digests of a byte array with managed .NET implementations. Each call
 * creates and disposes its own hasher, so calls share no state.
 */
using System.Security.Cryptography;
using Velsara.Eet.Security;

namespace Velsara.Eet.Droid.Security
{
    public class AndroidHashGenerator : HashGeneratorBase
    {
        public override byte[] GenerateSha256(byte[] data)
        {
            using (var sha256 = new SHA256Managed())
            {
                sha256.Initialize();
                return sha256.ComputeHash(data);
            }
        }

        public override byte[] GenerateSha1(byte[] data)
        {
            using (var sha1 = new SHA1Managed())
            {
                sha1.Initialize();
                return sha1.ComputeHash(data);
            }
        }
    }
}
