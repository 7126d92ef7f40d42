/*
 * Computes SHA-256 and SHA-1 digests with managed .NET implementations, creating and disposing a
 * fresh hasher on each call so no state is shared.
 */
using System.Security.Cryptography;
using Velsara.DependencyInjection;
using Velsara.Eet.Security;

namespace Velsara.Eet.Droid.Security
{
	[StwDi.Transient]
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
