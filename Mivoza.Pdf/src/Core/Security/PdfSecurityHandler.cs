using System.IO;

using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Core.Security
{
    /// <summary>
    /// Encrypts the strings and streams of a file when it is written and decrypts them when it is
    /// read.
    /// </summary>
    public abstract class PdfSecurityHandler
    {
        /// <summary>
        /// Encrypts data of the given object.
        /// </summary>
        internal abstract byte[] Encrypt(byte[] data, int objectNumber, int generation);

        /// <summary>
        /// Decrypts data of the given object.
        /// </summary>
        internal abstract byte[] Decrypt(byte[] data, int objectNumber, int generation);

        /// <summary>
        /// Decrypts a whole stream of the given object into a new block stream.
        /// </summary>
        internal virtual Stream DecryptStream(Stream data, int objectNumber, int generation)
        {
            MemoryStream buffer = new MemoryStream();
            data.CopyTo(buffer);
            byte[] plain = Decrypt(buffer.ToArray(), objectNumber, generation);
            return new PdfBlockStream(plain);
        }

        /// <summary>
        /// Encrypts the input stream into the output stream.
        /// </summary>
        internal virtual void EncryptStream(Stream input, Stream output, int objectNumber, int generation)
        {
            MemoryStream buffer = new MemoryStream();
            input.CopyTo(buffer);
            byte[] data = Encrypt(buffer.ToArray(), objectNumber, generation);
            output.Write(data, 0, data.Length);
        }

        private MemoryStream pendingData;
        private int pendingObjectNumber;
        private int pendingGeneration;

        /// <summary>
        /// Starts encrypting a stream that is written piece by piece (WriteEncryptedStream) and finished
        /// by EndEncryptedStream.
        /// </summary>
        internal virtual void BeginEncryptedStream(int objectNumber, int generation)
        {
            pendingData = new MemoryStream();
            pendingObjectNumber = objectNumber;
            pendingGeneration = generation;
        }

        /// <summary>
        /// Adds a piece of the stream started by BeginEncryptedStream; the encrypted bytes reach the
        /// output when the stream is finished.
        /// </summary>
        internal virtual void WriteEncryptedStream(byte[] data, int offset, int count, Stream output)
        {
            if (pendingData == null)
            {
                BeginEncryptedStream(0, 0);
            }
            pendingData.Write(data, offset, count);
        }

        /// <summary>
        /// Encrypts the pieces collected since BeginEncryptedStream and writes them to the output.
        /// </summary>
        internal virtual void EndEncryptedStream(Stream output)
        {
            if (pendingData == null)
            {
                return;
            }
            byte[] encrypted = Encrypt(pendingData.ToArray(), pendingObjectNumber, pendingGeneration);
            output.Write(encrypted, 0, encrypted.Length);
            pendingData = null;
        }

        /// <summary>
        /// The file identifier the keys are derived from.
        /// </summary>
        internal byte[] DocumentId
        {
            get
            {
                return documentID;
            }
            set
            {
                documentID = value;
            }
        }

        internal byte[] documentID;

        /// <summary>
        /// Prepares the keys before the handler is used for a save.
        /// </summary>
        internal virtual void PrepareForSave()
        {
        }

        /// <summary>
        /// The /Encrypt dictionary that describes this handler in the file.
        /// </summary>
        internal abstract PdfCosDictionaryContainer CreateEncryptDictionary();
    }
}
