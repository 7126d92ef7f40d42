// Stand-in for the LZMA SDK's SevenZip.Compression.LZMA.Encoder (the SDK is not served): Code hands
// the work on to SharpCompress's LZMA encoder and writes raw LZMA data, without the properties
// header and without an end marker, using the SDK's default settings (lc=3, lp=0, pb=2,
// dictionary 4 MiB, 32 fast bytes).
using System.IO;
using SharpCompress.Compressors.LZMA;

namespace SevenZip.Compression.LZMA
{
    public class Encoder
    {
        private const int DictionarySize = 1 << 22;
        private const int NumFastBytes = 32;

        /// <summary>
        /// Compresses inStream from its position to its end into outStream, which stays open.
        /// </summary>
        public void Code(Stream inStream, Stream outStream, long inSize, long outSize, ICodeProgress progress)
        {
            using (var lzmaStream = new LzmaStream(new LzmaEncoderProperties(false, DictionarySize, NumFastBytes), false, outStream))
            {
                inStream.CopyTo(lzmaStream);
            }
        }
    }
}
