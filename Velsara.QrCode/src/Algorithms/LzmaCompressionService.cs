/*
 * Compresses a byte array with the 7-Zip LZMA encoder, reading it from one memory stream, writing
 * to another and returning the written bytes.
 */
using System.IO;
using Velsara.DependencyInjection;
using SevenZip.Compression.LZMA;


namespace Velsara.QrCode.Algorithms

{
  [StwDi.Singleton(StwApplicationEnvironmentEnum.Slovak)]
  public class LzmaCompressionService : ILzmaCompression
    {
        private readonly Encoder encoder = new Encoder();

        public byte[] Encode(byte[] data)
        {
            using (var inStreamCustom = new MemoryStream(data))
            {
                using (var outStream = new MemoryStream())
                {
                    // The encoder field is a single instance shared by every call on this object,
                    // so the lock stops concurrent calls from using its state at once.
                    lock (encoder)
                    {
                        encoder.Code(inStreamCustom, outStream, inStreamCustom.Length, -1L, null);
                    }
                    return outStream.ToArray();
                }
            }
        }
    }
}
