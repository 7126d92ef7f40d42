/*
 * Produces a random secret as a lowercase hex string. It is registered as a singleton.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Velsara.DependencyInjection;

namespace Velsara.Common.Security
{
    [StwDi.Singleton]
    public class SecretKeyGenerator : ISecretKeyGenerator
    {
        public string Generate(int lengthInBytes)
        {
            var buffer = new byte[lengthInBytes];

            RandomNumberGenerator.Create().GetBytes(buffer);
            // BitConverter gives dash-separated pairs such as "0A-FF". Dropping the dashes leaves
            // two hex characters per byte, so 16 bytes give 32 characters.
            return BitConverter.ToString(buffer).Replace("-", "").ToLowerInvariant();
        }
    }
}
