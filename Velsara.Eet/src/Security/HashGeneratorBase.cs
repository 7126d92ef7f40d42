/*
 * Leaves the raw SHA-1 and SHA-256 digests to subclasses and adds helpers that return those
 * digests as Base64 strings, not hex.
 */
using System;

namespace Velsara.Eet.Security
{
    public abstract class HashGeneratorBase : IHashGenerator
    {
        public abstract byte[] GenerateSha1(byte[] data);
        
        public abstract byte[] GenerateSha256(byte[] data);

        public string GenerateSha1AsString(byte[] data)
        {
            return Convert.ToBase64String(GenerateSha1(data));
        }
        
        public string GenerateSha256AsString(byte[] data)
        {
            return Convert.ToBase64String(GenerateSha256(data));
        }
    }
}
