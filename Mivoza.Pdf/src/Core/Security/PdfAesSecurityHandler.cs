using System;
using System.Security.Cryptography;
using System.Text;

using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Core.Security
{
    /// <summary>
    /// Standard security handler that encrypts with AES: 128 bit keys (/V 4, /AESV2) derived as
    /// for RC4, or 256 bit file keys (/V 5, /AESV3) read from /UE or /OE.
    /// </summary>
    public class PdfAesSecurityHandler : PdfStandardSecurityHandler
    {
        private static readonly byte[] Salt = { 0x73, 0x41, 0x6C, 0x54 };

        private byte[] fileKey;

        /// <summary>
        /// Initializes a new AES handler with a 128 bit key.
        /// </summary>
        public PdfAesSecurityHandler()
        {
        }

        /// <summary>
        /// Set for revision 6, whose password hash is the iterated one.
        /// </summary>
        internal bool UseEnhancedPasswordValidation { get; set; }

        /// <summary>
        /// Finds the 256 bit file key: the password hash with the key salt of /U (user) or /O
        /// (owner, with /U) decrypts /UE or /OE.
        /// </summary>
        internal void RetrieveFileKey(bool validatedUser, byte[] userKey, byte[] userEncryption, byte[] ownerKey, byte[] ownerEncryption, byte[] permissionsKey)
        {
            string password = (validatedUser ? UserPassword : OwnerPassword) ?? "";
            byte[] bytes = Encoding.UTF8.GetBytes(SaslPrep.Prepare(password));
            if (bytes.Length > 127)
            {
                Array.Resize(ref bytes, 127);
            }
            byte[] source = validatedUser ? userKey : ownerKey;
            byte[] encrypted = validatedUser ? userEncryption : ownerEncryption;
            if (source == null || encrypted == null || encrypted.Length < 32)
            {
                return;
            }
            byte[] u = validatedUser ? null : Slice(userKey, 0, 48);
            byte[] input = new byte[bytes.Length + 8 + (u == null ? 0 : 48)];
            Buffer.BlockCopy(bytes, 0, input, 0, bytes.Length);
            Buffer.BlockCopy(source, 40, input, bytes.Length, 8);
            if (u != null)
            {
                Buffer.BlockCopy(u, 0, input, bytes.Length + 8, 48);
            }
            byte[] hash = SHA256.HashData(input);
            if (UseEnhancedPasswordValidation)
            {
                hash = ComputeStrongHash(bytes, hash, u);
            }
            using (Aes aes = Aes.Create())
            {
                aes.Key = Slice(hash, 0, 32);
                fileKey = aes.DecryptCbc(Slice(encrypted, 0, 32), new byte[16], PaddingMode.None);
            }
        }

        private byte[] userEncryptionKey;
        private byte[] ownerEncryptionKey;
        private byte[] permissionsKey;

        /// <summary>
        /// For a 256 bit key (revision 6) a random file key is made and /U, /UE, /O, /OE and
        /// /Perms are derived from it; a 128 bit key takes the revision 4 path of the base class.
        /// </summary>
        internal override void ComputeKeys(byte[] ownerKeyData)
        {
            if (KeySize != 256)
            {
                fileKey = null;
                base.ComputeKeys(ownerKeyData);
                return;
            }
            UseEnhancedPasswordValidation = true;
            fileKey = RandomNumberGenerator.GetBytes(32);
            byte[] userSalts = RandomNumberGenerator.GetBytes(16);
            userKey = new byte[48];
            Buffer.BlockCopy(RevisionSixHash(UserPassword, userSalts, 0, null), 0, userKey, 0, 32);
            Buffer.BlockCopy(userSalts, 0, userKey, 32, 16);
            userEncryptionKey = WrapFileKey(RevisionSixHash(UserPassword, userSalts, 8, null));
            byte[] ownerSalts = RandomNumberGenerator.GetBytes(16);
            ownerKey = new byte[48];
            Buffer.BlockCopy(RevisionSixHash(OwnerPassword, ownerSalts, 0, userKey), 0, ownerKey, 0, 32);
            Buffer.BlockCopy(ownerSalts, 0, ownerKey, 32, 16);
            ownerEncryptionKey = WrapFileKey(RevisionSixHash(OwnerPassword, ownerSalts, 8, userKey));
            byte[] perms = new byte[16];
            long permissions = Permissions;
            for (int i = 0; i < 4; i++)
            {
                perms[i] = (byte)(permissions >> (8 * i));
                perms[i + 4] = 0xFF;
            }
            perms[8] = (byte)(EncryptMetadata ? 'T' : 'F');
            perms[9] = (byte)'a';
            perms[10] = (byte)'d';
            perms[11] = (byte)'b';
            Buffer.BlockCopy(RandomNumberGenerator.GetBytes(4), 0, perms, 12, 4);
            using (Aes aes = Aes.Create())
            {
                aes.Key = fileKey;
                permissionsKey = aes.EncryptEcb(perms, PaddingMode.None);
            }
        }

        /// <summary>
        /// The revision 6 hash of a password with the 8 byte salt at saltOffset of salts (and the
        /// 48 bytes of /U for the owner).
        /// </summary>
        private byte[] RevisionSixHash(string password, byte[] salts, int saltOffset, byte[] u)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(SaslPrep.Prepare(password ?? ""));
            if (bytes.Length > 127)
            {
                Array.Resize(ref bytes, 127);
            }
            byte[] input = new byte[bytes.Length + 8 + (u == null ? 0 : 48)];
            Buffer.BlockCopy(bytes, 0, input, 0, bytes.Length);
            Buffer.BlockCopy(salts, saltOffset, input, bytes.Length, 8);
            if (u != null)
            {
                Buffer.BlockCopy(u, 0, input, bytes.Length + 8, 48);
            }
            return Slice(ComputeStrongHash(bytes, SHA256.HashData(input), u), 0, 32);
        }

        private byte[] WrapFileKey(byte[] key)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                return aes.EncryptCbc(fileKey, new byte[16], PaddingMode.None);
            }
        }

        internal override byte[] Encrypt(byte[] data, int objectNumber, int generation)
        {
            byte[] iv = RandomNumberGenerator.GetBytes(16);
            using (Aes aes = Aes.Create())
            {
                aes.Key = ObjectKey(objectNumber, generation);
                byte[] body = aes.EncryptCbc(data, iv, PaddingMode.PKCS7);
                byte[] result = new byte[16 + body.Length];
                Buffer.BlockCopy(iv, 0, result, 0, 16);
                Buffer.BlockCopy(body, 0, result, 16, body.Length);
                return result;
            }
        }

        /// <summary>
        /// The first 16 bytes are the initialisation vector; data too short to hold one is
        /// returned empty.
        /// </summary>
        internal override byte[] Decrypt(byte[] data, int objectNumber, int generation)
        {
            if (data.Length < 32 || data.Length % 16 != 0)
            {
                return new byte[0];
            }
            using (Aes aes = Aes.Create())
            {
                aes.Key = ObjectKey(objectNumber, generation);
                try
                {
                    return aes.DecryptCbc(Slice(data, 16, data.Length - 16), Slice(data, 0, 16), PaddingMode.PKCS7);
                }
                catch (CryptographicException)
                {
                    return aes.DecryptCbc(Slice(data, 16, data.Length - 16), Slice(data, 0, 16), PaddingMode.None);
                }
            }
        }

        /// <summary>
        /// /V 4 /R 4 with a standard crypt filter using AESV2, or /V 5 /R 6 with AESV3 for a 256 bit key.
        /// </summary>
        internal override PdfCosDictionaryContainer CreateEncryptDictionary()
        {
            PdfCosDictionaryContainer encryptDictionary = base.CreateEncryptDictionary();
            bool revisionSix = KeySize == 256 && permissionsKey != null;
            if (revisionSix)
            {
                encryptDictionary["/UE"] = new PdfCosString(userEncryptionKey);
                encryptDictionary["/OE"] = new PdfCosString(ownerEncryptionKey);
                encryptDictionary["/Perms"] = new PdfCosString(permissionsKey);
            }
            encryptDictionary[PdfNames.V] = new PdfCosNumber(revisionSix ? 5 : 4);
            encryptDictionary[PdfNames.R] = new PdfCosNumber(revisionSix ? 6 : 4);
            encryptDictionary[PdfNames.Length] = new PdfCosNumber(revisionSix ? 256 : 128);
            PdfCosDictionary filter = new PdfCosDictionary();
            filter[PdfNames.CFM] = PdfNames.GetMatchingName(revisionSix ? "/AESV3" : "/AESV2");
            filter[PdfNames.Length] = new PdfCosNumber(revisionSix ? 32 : 16);
            filter["/AuthEvent"] = PdfNames.GetMatchingName("/DocOpen");
            PdfCosDictionary filters = new PdfCosDictionary();
            filters[PdfNames.StdCF] = filter;
            encryptDictionary[PdfNames.CF] = filters;
            encryptDictionary[PdfNames.StmF] = PdfNames.StdCF;
            encryptDictionary[PdfNames.StrF] = PdfNames.StdCF;
            if (!EncryptMetadata)
            {
                encryptDictionary[PdfNames.EncryptMetadata] = new PdfCosBoolean(false);
            }
            return encryptDictionary;
        }

        private byte[] ObjectKey(int objectNumber, int generation)
        {
            return fileKey != null ? fileKey : GetObjectEncryptionKey(objectNumber, generation, Salt);
        }

        private static byte[] Slice(byte[] data, int offset, int count)
        {
            byte[] result = new byte[count];
            Buffer.BlockCopy(data, offset, result, 0, Math.Min(count, data.Length - offset));
            return result;
        }
    }
}
