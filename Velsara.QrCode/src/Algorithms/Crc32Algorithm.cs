using System.IO.Hashing;
using Velsara.DependencyInjection;
using Velsara.QrCode.Interfaces;

namespace Velsara.QrCode.Algorithms
{
    /// <summary>
    /// CRC-32 (IEEE 802.3) of the data, as four bytes, least significant byte first.
    /// </summary>
    [StwDi.Singleton(StwApplicationEnvironmentEnum.Slovak)]
    public class Crc32Algorithm : ICrc32Algorithm
    {
        public byte[] ComputeHash(byte[] data)
        {
            return Crc32.Hash(data);
        }
    }
}
