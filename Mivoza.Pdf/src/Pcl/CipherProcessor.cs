/*
 * Wraps a PaneDesigner cipher, set up once for one direction with a key and initial vector, and
 * returns byte arrays per chunk. Data goes through Process, then Finish yields the closing bytes,
 * and ProcessFinal does both for one buffer.
 */
using System.IO;

namespace Mivoza.Pdf.Pcl
{
    internal class CipherProcessor
    {
        private PaneDesigner cipher;

        /// <summary>
        /// When encrypting, the initial vector is run through Process right after setup, and the
        /// bytes it returns are discarded.
        /// </summary>
        public CipherProcessor(bool encrypt, byte[] keyBytes, byte[] initialVector)
        {
            cipher = new PaneDesigner();
            cipher.UncheckFile(encrypt, initialVector, keyBytes);

            if (encrypt == true)
            {
                Process(initialVector, 0, initialVector.Length);
            }
        }

        internal byte[] Process(byte[] buffer)
        {
            return Process(buffer, 0, buffer.Length);
        }

        internal byte[] Process(byte[] input, int inputOffset, int inputCount)
        {
            // The count from CloneNetwork sizes the output, and when it is zero or less, output
            // stays null and null is returned to the caller.
            int length = this.cipher.CloneNetwork(inputCount);

            byte[] output = null;

            if (length > 0)
            {
                output = new byte[length];
            }
            else
            {
                length = 0;
            }

            this.cipher.FormatFile(input, inputOffset, inputCount, output, 0);

            return output;
        }

        internal byte[] Finish()
        {
            int length = cipher.FindVector(0);
            byte[] result = new byte[length];
            int realLength = 0;
            // PublishSymbol returns the count written, and if that is below the FindVector size, a
            // trimmed copy is returned, so 11 bytes written into a 16-byte buffer give an 11-byte
            // array.
            realLength = this.cipher.PublishSymbol(result, 0);
            if (realLength != result.Length)
            {
                byte[] result2 = new byte[realLength];
                System.Array.Copy(result, 0, result2, 0, realLength);
                return result2;
            }

            return result;
        }

        internal byte[] ProcessFinal(byte[] buffer)
        {
            using (MemoryStream outputStream = new MemoryStream())
            {
                byte[] processEncrypted = Process(buffer, 0, buffer.Length);
                if (processEncrypted != null && processEncrypted.Length > 0)
                {
                    outputStream.Write(processEncrypted, 0, processEncrypted.Length);
                }

                // Any exception from Finish is swallowed, so the result then holds only the bytes
                // from Process.
                try
                {
                    byte[] encryptedFinal = Finish();
                    outputStream.Write(encryptedFinal, 0, encryptedFinal.Length);
                }
                catch
                {
                }

                return outputStream.ToArray();
            }
        }
    }
}
