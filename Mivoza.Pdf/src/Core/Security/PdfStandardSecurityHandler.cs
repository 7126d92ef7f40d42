/*
 * Implements password-based PDF security. It reads an encryption dictionary into a handler, checks
 * a supplied password against the stored /U and /O values, and derives the keys used for object
 * encryption or for writing a new dictionary. CreateAuthenticatedHandler calls
 * CreateFromEncryptDictionary to choose an AES or RC4 subclass and copy revision, permissions, key
 * size and password into it. It then tries user validation and, if that fails, owner validation.
 * For key sizes other than 256, ComputeKeys fills several shared byte buffers in a fixed order,
 * each step reading what the previous one wrote. 256-bit handlers instead compare SHA-based hashes
 * with the stored values. RC4 keystream state lives in stateRC4, so SetupRC4 must precede each
 * EncryptRC4.
 */
using System;
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Exceptions;
using Mivoza.Pdf.Core.Security;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Core.Security
{
    /// <summary>
    /// Base for the AES and RC4 handlers created below. It holds password, permission and key state
    /// plus the MD5/RC4 and SHA key algorithms they share.
    /// </summary>
    public abstract class PdfStandardSecurityHandler : PdfSecurityHandler
    {
        /// <summary>
        /// With no dictionary there is no encryption, so a no-security handler is returned.
        /// Otherwise the one password is tried as the user password and then as the owner password.
        /// PdfInvalidPasswordException is thrown when neither matches.
        /// </summary>
        internal static PdfSecurityHandler CreateAuthenticatedHandler(PdfCosDictionaryContainer encryptDictionary, byte[] documentId, string password)
        {
            if (encryptDictionary == null)
                return new PdfNoSecurityHandler();

            byte[] userKey;
            byte[] ownerKey;
            byte[] userEncryption;
            byte[] ownerEncryption;
            byte[] permissionsKey;

            PdfStandardSecurityHandler securityHandler = CreateFromEncryptDictionary(encryptDictionary, documentId, password,
                out userKey, out ownerKey, out userEncryption, out ownerEncryption, out permissionsKey);

            // For key sizes other than 256 this also runs ComputeKeys, so after a successful check
            // encryptionKey already matches the document.
            bool validatedUser = securityHandler.ValidateUserPassword(userKey, ownerKey);

            if (!validatedUser)
            {
                // Owner validation reads bytes of ownerValue, so it is skipped when the dictionary
                // has no /O entry.
                bool validatedOwner = ownerKey != null && securityHandler.ValidateOwnerPassword(userKey, ownerKey);

                if (!validatedOwner)
                {
                    throw new PdfInvalidPasswordException("Can not decrypt pdf file. Invalid password.");
                }
            }

            // For 256-bit keys validation only compares hashes; the file key is recovered
            // afterwards, and validatedUser tells RetrieveFileKey which password matched.
            if (securityHandler.KeySize == 256)
            {
                (securityHandler as PdfAesSecurityHandler).RetrieveFileKey(validatedUser, userKey, userEncryption, ownerKey, ownerEncryption, permissionsKey);
            }

            return securityHandler;
        }

        /// <summary>
        /// Rejects any filter other than /Standard, unsupported V/R pairs and too-short key strings
        /// with PdfEncryptionException. Returns the raw /U, /O, /UE, /OE and /Perms bytes through
        /// out parameters for later validation.
        /// </summary>
        internal static PdfStandardSecurityHandler CreateFromEncryptDictionary(PdfCosDictionaryContainer encryptDictionary, byte[] documentId, string password, out byte[] userKey, out byte[] ownerKey, out byte[] userEncryption, out byte[] ownerEncryption, out byte[] permissionsKey)
        {
            string filter = encryptDictionary.GetStringValue("/Filter", "");
            if (filter != "/Standard")
                throw new PdfEncryptionException("Unknown encryption filter.");

            int v = encryptDictionary.GetIntValue("/V", -1);
            int r = encryptDictionary.GetIntValue("/R", -1);

            // Only the pairs (V,R) = (1,2), (1,3), (2,2), (2,3), (4,4), (5,5) and (5,6) pass. A
            // missing /V or /R reads as -1 and is rejected.
            if ((v != 1 || r != 2) && (v != 1 || r != 3) && (v != 2 || r != 3) && (v != 2 || r != 2) && (v != 5 || r != 5) && (v != 5 || r != 6) && (v != 4 || r != 4))
                throw new PdfEncryptionException("Unknown encryption algorithm.");

            // /P is read as a double and cast to long, so a negative value keeps its sign; for
            // example -4 becomes -4L.
            long p = (long) encryptDictionary.GetNumberValue("/P", -1d);
            int lenght = encryptDictionary.GetIntValue("/Length", -1);

            // Minimum length of /U and /O. For example, V=2 with /Length 128 needs 32 bytes, while
            // V=5 needs 48. The 48-byte form holds a 32-byte hash followed by the two 8-byte salts
            // read at offsets 32 and 40 during validation.
            int keyValueLength = (v == 5 || (v != 1 && lenght == 256)) ? 48 : 32;

            userKey = encryptDictionary.GetKeyValueAsBytes("/U", null);
            if (userKey == null)
                throw new PdfEncryptionException("/U key is mising.");
            if (userKey.Length < keyValueLength)
                throw new PdfEncryptionException("/U key is invalid.");

            ownerKey = encryptDictionary.GetKeyValueAsBytes("/O", null);
            // /O is optional; a null value is allowed and later disables owner validation.
            if (ownerKey != null && ownerKey.Length < keyValueLength)
                throw new PdfEncryptionException("/O key is invalid.");

            userEncryption = encryptDictionary.GetKeyValueAsBytes("/UE", null);
            ownerEncryption = encryptDictionary.GetKeyValueAsBytes("/OE", null);
            permissionsKey = encryptDictionary.GetKeyValueAsBytes("/Perms", null);
            // /Perms is only length-checked for the 48-byte form, and only when present.
            if (keyValueLength == 48 && permissionsKey != null && permissionsKey.Length < 16)
                throw new PdfEncryptionException("/Perms key is invalid.");

            PdfStandardSecurityHandler securityHandler = null;

            // For crypt-filter versions the class is chosen by the /CFM of the filter named by
            // /StmF inside /CF. /AESV2 or /AESV3 gives AES and any other value gives RC4. A
            // missing /CF or filter entry leaves the handler null and throws below.
            if ((v == 4 && r == 4) || (v == 5 && r == 6) || (v == 5 && r == 5))
            {
                string stmf = encryptDictionary.GetStringValue("/StmF", "");

                PdfCosDictionary cf = encryptDictionary[PdfNames.CF] as PdfCosDictionary;

                if (cf != null)
                {
                    PdfCosDictionary stmfSectionData = cf[stmf] as PdfCosDictionary;

                    if (stmfSectionData != null)
                    {
                        string cfm = stmfSectionData.GetStringValue("/CFM", "");

                        if (cfm == "/AESV2" || cfm == "/AESV3")
                        {
                            securityHandler = new PdfAesSecurityHandler();

                            // Only revision 6 turns on UseEnhancedPasswordValidation; revision 5
                            // AES handlers leave it off.
                            if (r == 6)
                                (securityHandler as PdfAesSecurityHandler).UseEnhancedPasswordValidation = true;
                        }
                        else
                            securityHandler = new PdfRc4SecurityHandler();
                    }
                }

                if (securityHandler == null)
                    throw new PdfEncryptionException("Unknown encryption algorithm.");

                // /EncryptMetadata defaults to true and is only read for crypt-filter versions.
                // The setter may raise keySize, but KeySize is overwritten further down.
                securityHandler.EncryptMetadata = encryptDictionary.GetBoolValue("/EncryptMetadata", true);
            }
            else
            {
                securityHandler = new PdfRc4SecurityHandler();
            }

            securityHandler.Permissions = p;
            securityHandler.Revision = r;
            // The same string is stored as both user and owner password, so one input can
            // authenticate either way. The UserPassword setter also encodes it to bytes for
            // padding.
            securityHandler.UserPassword = password;
            securityHandler.OwnerPassword = password;
            securityHandler.DocumentId = documentId;

            // V=1 always means a 40-bit key. Otherwise /Length is taken as is, including -1 when
            // absent.
            if (v == 1)
                securityHandler.KeySize = 40;
            else
                securityHandler.KeySize = lenght;

            return securityHandler;
        }

        /// <summary>
        /// 32-byte fill that completes passwords shorter than 32 bytes and is the input hashed or
        /// encrypted when building the user key.
        /// </summary>
        private byte[] paddingData =
        {
            0x28, 0xBF, 0x4E, 0x5E, 0x4E, 0x75, 0x8A, 0x41,
            0x64, 0x00, 0x4E, 0x56, 0xFF, 0xFA, 0x01, 0x08,
            0x2E, 0x2E, 0x00, 0xB6, 0xD0, 0x68, 0x3E, 0x80,
            0x2F, 0x0C, 0xA9, 0xFE, 0x64, 0x53, 0x69, 0x7A
        };

        /// <summary>
        /// RC4 permutation written by SetupRC4 and consumed by EncryptRC4. Calls on the same
        /// instance share it, so a key setup and its encryption must not be interleaved with
        /// another.
        /// </summary>
        protected byte[] stateRC4 = new byte[256];
        /// <summary>
        /// Computed O value, or a copy of the stored /O during validation; written to the
        /// dictionary as /O.
        /// </summary>
        protected byte[] ownerKey = new byte[32];

        /// <summary>
        /// Owner password bytes padded to 32, or the fill alone when there is no owner password;
        /// MD5 of this yields the owner RC4 key.
        /// </summary>
        private byte[] finalKeyData = new byte[32];

        /// <summary>
        /// Computed U value. For 128-bit or revision 3, only the first 16 bytes are derived and the
        /// rest are random.
        /// </summary>
        protected byte[] userKey = new byte[32];

        /// <summary>
        /// User password bytes truncated or padded to exactly 32 bytes; the first input to the
        /// file-key hash.
        /// </summary>
        private byte[] paddedUserKey = new byte[32];
        private bool encryptMetadata;
        private string userPassword;
        private string ownerPassword;
        private int keySize;
        private int revision;
        private bool extraFlag;
        private long permissions;
        private byte[] encryptionKey;
        /// <summary>
        /// Bytes of MD5 output kept for each per-object key: 16 for 128-bit keys, otherwise 10.
        /// </summary>
        private int objectKeyLength;
        /// <summary>
        /// Encoded user password. ValidateOwnerPassword replaces it with the padded user password
        /// it recovers from /O.
        /// </summary>
        private byte[] userPasswordData;
        /// <summary>
        /// Recreated by ComputeKeys and ValidateOwnerPassword; GetObjectEncryptionKey depends on it
        /// having been set by one of them.
        /// </summary>
        internal Md5Digest md5;

        /// <summary>
        /// Defaults for a new document: 128-bit key, metadata encrypted, no passwords, and a fixed
        /// starting permission mask.
        /// </summary>
        public PdfStandardSecurityHandler()
        {
            this.permissions = 4294967292;
            this.userPassword = null;
            this.ownerPassword = null;
            this.keySize = 128;
            this.encryptMetadata = true;
        }


        public bool EncryptMetadata
        {
            get { return encryptMetadata; }
            // Turning metadata encryption on raises a 40-bit key to 128; turning it off leaves
            // keySize alone. A KeySize of 40 set after this call stays 40.
            set
            {
                encryptMetadata = value;

                if(encryptMetadata && keySize == 40)
                {
                    keySize = 128;
                }
            }
        }

        public string UserPassword
        {
            get
            {
                return userPassword;
            }
            // Keeps userPasswordData in step with the string; null clears it so PadPasswords falls
            // back to the fill alone.
            set
            {
                userPassword = value;

                if (userPassword != null)
                {
                    userPasswordData = PdfWinAnsiEncoding.Instance.Encode(userPassword);
                }
                else
                {
                    userPasswordData = null;
                }
            }
        }

        public string OwnerPassword
        {
            get
            {
                return ownerPassword;
            }
            set
            {
                ownerPassword = value;
            }
        }

        /// <summary>
        /// 128 selects 16-byte MD5 keys and 256 selects the SHA path; in the RC4 paths any other
        /// value is handled like 40, giving 5-byte keys unless revision is 3.
        /// </summary>
        public virtual int KeySize
        {
            get { return keySize; }
            set
            {
                keySize = value;
            }
        }         
        
        /// <summary>
        /// This and the following flag properties each test or change a single bit of permissions
        /// and leave the others untouched. For example, starting from 0, setting EnablePrint to
        /// true gives 4, and then HighQualityPrint gives 2052.
        /// </summary>
        public bool EnablePrint
        {
            get
            {
                return (permissions & 4L) == 4L;
            }
            set
            {
                if (value)
                    permissions |= 4L;
                else
                    permissions &= ~4L;
            }
        }          
        
        public bool HighQualityPrint
        {
            get
            {
                return (permissions & 2048L) == 2048L;
            }
            set
            {
                if (value)
                    permissions |= 2048L;
                else
                    permissions &= ~2048L;
            }
        }          
        
        public bool EnableDocumentChange
        {
            get
            {
                return (permissions & 8L) == 8L;
            }
            set
            {
                if (value)
                    permissions |= 8L;
                else
                    permissions &= ~8L;
            }
        }         
        
        public bool EnableAnnotationsAndFieldsEdit
        {
            get
            {
                return (permissions & 32L) == 32L;
            }
            set
            {
                if (value)
                    permissions |= 32L;
                else
                    permissions &= ~32L;
            }
        }          
        
        public bool EnableFormsFill
        {
            get
            {
                return (permissions & 256L) == 256L;
            }
            set
            {
                if (value)
                    permissions |= 256L;
                else
                    permissions &= ~256L;
            }
        }          
        
        public bool EnableDocumentAssembly
        {
            get
            {
                return (permissions & 1024L) == 1024L;
            }
            set
            {
                if (value)
                    permissions |= 1024L;
                else
                    permissions &= ~1024L;
            }
        }
        
        public bool EnableContentExtraction
        {
            get
            {
                return (permissions & 16L) == 16L;
            }
            set
            {
                if (value)
                    permissions |= 16L;
                else
                    permissions &= ~16L;
            }
        }         
        
        public bool EnableContentExtractionForAccessibility
        {
            get
            {
                return (permissions & 512L) == 512L;
            }
            set
            {
                if (value)
                    permissions |= 512L;
                else
                    permissions &= ~512L;
            }
        }

        internal int Revision
        {
            get
            {
                return revision;
            }
            set
            {
                revision = value;
            }
        }

        internal bool ExtraFlag
        {
            get
            {
                return extraFlag;
            }
            set
            {
                extraFlag = value;
            }
        }

        /// <summary>
        /// Raw permission value. Its four low bytes go into the file-key hash, and it is written to
        /// /P after a cast to int.
        /// </summary>
        internal long Permissions
        {
            get
            {
                return permissions;
            }
            set
            {
                permissions = value;
            }
        }

        /// <summary>
        /// Passing null makes ComputeOwnerKey derive the O value from the passwords instead of
        /// copying a stored one.
        /// </summary>
        internal override void PrepareForSave()
        {
            ComputeKeys(null);
        }

        /// <summary>
        /// Order matters. PadPasswords fills paddedUserKey and finalKeyData, ComputeOwnerKey fills
        /// ownerKey, ComputeEncryptionKey hashes those into encryptionKey, and ComputeUserKey
        /// encrypts with encryptionKey. A non-null ownerKeyData is copied into ownerKey so the file
        /// key matches an existing document.
        /// </summary>
        internal virtual void ComputeKeys(byte[] ownerKeyData)
        {
            md5 = new Md5Digest();
            PadPasswords();
            ComputeOwnerKey(ownerKeyData);
            ComputeEncryptionKey();
            ComputeUserKey();

            if (keySize == 128)
            {
                objectKeyLength = 16;
            }
            else
            {
                objectKeyLength = 10;
            }
        }

        /// <summary>
        /// Copies at most 32 password bytes and fills the rest from the start of paddingData. For
        /// example, a 5-byte password gives bytes 0–4 from the password and bytes 5–31 from the
        /// first 27 fill bytes. A null or empty owner password yields the fill alone.
        /// </summary>
        private void PadPasswords()
        {
            if (userPasswordData == null)
            {
                Array.Copy(paddingData, 0, paddedUserKey, 0, 32);
            }
            else
            {
                Array.Copy(userPasswordData, 0, paddedUserKey, 0, Math.Min(userPasswordData.Length, 32));

                if (userPasswordData.Length < 32)
                {
                    Array.Copy(paddingData, 0, paddedUserKey, userPassword.Length, 32 - userPasswordData.Length);
                }
            }

            byte[] paddedOwner = ownerPassword == null ? null : PdfWinAnsiEncoding.Instance.Encode( ownerPassword);

            if (paddedOwner == null || paddedOwner.Length == 0)
            {
                Array.Copy(paddingData, 0, finalKeyData, 0, 32);
            }
            else
            {
                Array.Copy(paddedOwner, 0, finalKeyData, 0, Math.Min(paddedOwner.Length, 32));

                if (ownerPassword.Length < 32)
                {
                    Array.Copy(paddingData, 0, finalKeyData, ownerPassword.Length, 32 - ownerPassword.Length);
                }
            }
        }

        /// <summary>
        /// MD5 over paddedUserKey, ownerKey, the four low bytes of Permissions, documentID when
        /// set, and four 0xFF bytes when metadata is not encrypted. The first 5 or 16 bytes are
        /// kept, then rehashed 50 more times for 128-bit keys or revision 3.
        /// </summary>
        private void ComputeEncryptionKey()
        {
            encryptionKey = new byte[keySize == 128 ? 16 : 5];

            MemoryStream sourceStream = new MemoryStream();

            sourceStream.Write(paddedUserKey, 0, paddedUserKey.Length);
            sourceStream.Write(ownerKey, 0, ownerKey.Length);

            long filePermissions = Permissions;
            // Little-endian order; for example Permissions -4 gives FC FF FF FF.
            byte[] permissionsBytes = new byte[] { (byte)(filePermissions), (byte)(filePermissions >> 8), (byte)(filePermissions >> 16), (byte)(filePermissions >> 24) };

            sourceStream.Write(permissionsBytes, 0, 4);

            if (documentID != null)
            {
                sourceStream.Write(documentID, 0, documentID.Length);
            }

            if (!encryptMetadata)
            {
                sourceStream.WriteByte(0xFF);
                sourceStream.WriteByte(0xFF);
                sourceStream.WriteByte(0xFF);
                sourceStream.WriteByte(0xFF);
            }

            byte[] md5Data = md5.ComputeHash(sourceStream.ToArray());
            Array.Copy(md5Data, 0, encryptionKey, 0, encryptionKey.Length);

            if (keySize == 128 || revision == 3)
            {
                for (int i = 0; i < 50; i++)
                {
                    Array.Copy(md5.ComputeHash(encryptionKey), 0, encryptionKey, 0, encryptionKey.Length);
                    md5.Reset();
                }
            }
        }

        /// <summary>
        /// Without a stored value: finalKeyData is hashed once, or 51 times for 128-bit/revision 3,
        /// and its first 5 or 16 bytes key an RC4 pass over paddedUserKey into ownerKey. For
        /// 128-bit/revision 3, 19 more passes follow, each keyed with the hash XOR the pass number
        /// 1 to 19. With a stored value the bytes are copied unchanged.
        /// </summary>
        private void ComputeOwnerKey(byte[] ownerKeyData)
        {

            if (ownerKeyData == null)
            {
                byte[] hash = md5.ComputeHash(finalKeyData);

                if (keySize == 128 || revision == 3)
                {
                    for (int i = 0; i < 50; i++)
                    {
                        hash = md5.ComputeHash(hash);
                    }
                }

                // Algorithm 4 : Computing the encryption dictionary's O (owner password - owner key) value (revision 2, revision 3 ,revision 4)

                byte[] key = new byte[keySize == 128 ? 16 : 5];

                // initiate RC4

                Array.Copy(hash, 0, key, 0, key.Length);
                SetupRC4(key, 0, key.Length);
                EncryptRC4(paddedUserKey, 0, ownerKey.Length, ownerKey);

                if (keySize == 128 || revision == 3)
                {
                    for (int i = 1; i < 20; i++)
                    {
                        for (int j = 0; j < key.Length; j++)
                        {
                            // For example, on pass 3 every key byte is the matching hash byte XOR
                            // 3; ValidateOwnerPassword undoes these passes in reverse order.
                            key[j] = (byte)(hash[j] ^ i);
                        }

                        SetupRC4(key, 0, key.Length);
                        EncryptRC4(ownerKey, 0, ownerKey.Length, ownerKey);
                    }
                    return;
                }
            }
            else
            {
                Array.Copy(ownerKeyData, 0, ownerKey, 0, ownerKey.Length);
            }
        }

        /// <summary>
        /// For 128-bit/revision 3: MD5 of the fill plus documentID gives 16 bytes. These are
        /// RC4-encrypted with encryptionKey, then through 19 more passes keyed with encryptionKey
        /// XOR 1 to 19. Otherwise the whole fill is RC4-encrypted with encryptionKey into all 32
        /// bytes.
        /// </summary>
        private void ComputeUserKey()
        {
            // Algorithm 5 : Computing the encryption dictionary's U (user password - user key) value (revision 2)

            if (keySize == 128 || revision == 3)
            {
                // Algorithm 5 : Computing the encryption dictionary's U (user password - user key) value (revision 3)

                MemoryStream sourceStream = new MemoryStream();

                sourceStream.Write(paddingData, 0, paddingData.Length);

                if (documentID != null)
                {
                    sourceStream.Write(documentID, 0, documentID.Length);
                }

                byte[] hash = md5.ComputeHash(sourceStream.ToArray());
                Array.Copy(hash, 0, userKey, 0, 16);

                SetupRC4(encryptionKey, 0, encryptionKey.Length);
                EncryptRC4(userKey, 0, userKey.Length, userKey);

                for (int i = 1; i < 20; i++)
                {
                    for (int j = 0; j < encryptionKey.Length; j++)
                    {
                        // The hash array is reused as the pass key; only its first
                        // encryptionKey.Length bytes are set, and the next call passes exactly
                        // that length.
                        hash[j] = (byte)(encryptionKey[j] ^ i);
                    }

                    SetupRC4(hash, 0, encryptionKey.Length);
                    EncryptRC4(userKey, 0, 16, userKey);
                }

                // Bytes 16–31 are arbitrary filler, which is why ValidateUserPassword compares
                // only 16 bytes in this mode.
                Random rnd = new Random();

                for (int i = 16; i < 32; i++)
                {
                    userKey[i] = (byte)rnd.Next(256);
                }
            }
            else
            {
                SetupRC4(encryptionKey, 0, encryptionKey.Length);
                EncryptRC4(paddingData, 0, paddingData.Length, userKey);
            }
        }

        /// <summary>
        /// Per-object key: MD5 of encryptionKey, the low 3 bytes of the object number, the low 2
        /// bytes of the generation and an optional salt, truncated to objectKeyLength. For example,
        /// object 10 generation 0 appends 0A 00 00 00 00. ComputeKeys must have run first.
        /// </summary>
        protected byte[] GetObjectEncryptionKey(int objectID, int generationNumber, byte[] salt)
        {
            byte[] one = new byte[] { (byte)objectID, (byte)(objectID >> 8), (byte)(objectID >> 16), (byte)generationNumber, (byte)(generationNumber >> 8) };

            MemoryStream ms = new MemoryStream();

            ms.Write(encryptionKey, 0, encryptionKey.Length);
            ms.Write(one, 0, one.Length);

            if (salt != null)
                ms.Write(salt, 0, salt.Length);

            byte[] md5Data = md5.ComputeHash(ms.ToArray());

            byte[] hash = new byte[objectKeyLength];

            Array.Copy(md5Data, 0, hash, 0, objectKeyLength);
            return hash;
        }

        /// <summary>
        /// RC4 key scheduling over key[offset, offset+length), cycling through the key bytes for
        /// all 256 swaps. A zero length makes the modulo throw DivideByZeroException.
        /// </summary>
        protected void SetupRC4(byte[] key, int offset, int length)
        {
            int keyOffset = 0;
            int state = 0;

            for (int i = 0; i < 256; i++)
            {
                stateRC4[i] = (byte)i;
            }

            byte swap;

            for (int i = 0; i < 256; i++)
            {
                state = ((key[keyOffset + offset] + stateRC4[i]) + state) & 255;
                swap = stateRC4[i];
                stateRC4[i] = stateRC4[state];
                stateRC4[state] = swap;
                keyOffset = (keyOffset + 1) % length;
            }
        }

        /// <summary>
        /// Generates keystream from the current permutation, with its counters starting at 0, and
        /// XORs dataIn[offset..] into dataOut from index 0. With offset 0 the same array can be
        /// both input and output, since each byte is read before it is written.
        /// </summary>
        protected void EncryptRC4(byte[] dataIn, int offset, int length, byte[] dataOut)
        {
            length += offset;

            byte swap;

            int x = 0;
            int y = 0;

            for (int i = offset; i < length; i++)
            {
                x = (x + 1) & 255;
                y = (stateRC4[x] + y) & 255;
                swap = stateRC4[x];
                stateRC4[x] = stateRC4[y];
                stateRC4[y] = swap;
                dataOut[i - offset] = (byte)(dataIn[i] ^ stateRC4[(stateRC4[x] + stateRC4[y]) & 255]);
            }
        }

        /// <summary>
        /// 256-bit: hashes the SASLprep'd password, capped at 127 UTF-8 bytes, with the validation
        /// salt at /U bytes 32–39. Revision 6 further strengthens the hash through
        /// ComputeStrongHash, and the first 32 bytes must equal /U. Otherwise ComputeKeys runs with
        /// the stored O value and its user key is compared to /U.
        /// </summary>
        internal bool ValidateUserPassword(byte[] userValue, byte[] ownerValue)
        {
            bool result = true;

            if (keySize == 256)
            {
                // Algorithm 2.A: Retrieving the file encryption key - extension Level 3
                // Algorithm 2.B: Computing a hash (revision 6 and later)

                byte[] valSalt = new byte[8];
                byte[] keySalt = new byte[8];

                System.Array.Copy(userValue, 32, valSalt, 0, 8);
                System.Array.Copy(userValue, 40, keySalt, 0, 8);

                string password = userPassword != null ? userPassword : "";
                string codedPassword = SaslPrep.Prepare(password);

                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(codedPassword);

                // For example, a 200-byte UTF-8 password contributes only its first 127 bytes.
                int length = bytes.Length > 127 ? 127 : bytes.Length;
                byte[] toBeHashed = new byte[length + (8)];

                System.Array.Copy(bytes, 0, toBeHashed, 0, length);
                System.Array.Copy(valSalt, 0, toBeHashed, length, 8);

                Sha256Digest sha256 = new Sha256Digest();
                byte[] hash = sha256.ComputeDigest(toBeHashed);

                // ComputeStrongHash repeats the password many times, so it receives the same
                // truncated bytes as the first hash.
                if (Revision == 6)
                {
                    if (length < bytes.Length)
                    {
                        byte[] p = new byte[length];
                        Buffer.BlockCopy(bytes, 0, p, 0, length);
                        bytes = p;
                    }

                    hash = ComputeStrongHash(bytes, hash, null);
                }

                for (int i = 0; i < 32; i++)
                {
                    if (userValue[i] != hash[i])
                    {
                        result = false;
                        break;
                    }
                }
            }
            else
            {
                // Algorithm 6 : Authenticating the user password

                ComputeKeys(ownerValue);

                // 16 bytes for 128-bit/revision 3, where the rest of userKey is random; all 32
                // bytes otherwise.
                int n = (keySize == 128 || revision == 3) ? 16 : 32;

                for (int i = 0; i < n; i++)
                {
                    if (userValue[i] != userKey[i])
                    {
                        result = false;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 256-bit: hashes password, owner validation salt and the 48-byte /U, then compares with
        /// the first 32 bytes of /O. Otherwise it rebuilds the owner RC4 key as ComputeOwnerKey
        /// does and decrypts /O to recover the padded user password. That password is then checked
        /// through ValidateUserPassword.
        /// </summary>
        internal bool ValidateOwnerPassword(byte[] userValue, byte[] ownerValue)
        {
            if (keySize == 256)
            {
                // Algorithm 2.A: Retrieving the file encryption key - extension Level 3

                // Algorithm 2.B: Computing a hash (revision 6 and later)
                byte[] valSalt = new byte[8];
                byte[] keySalt = new byte[8];

                System.Array.Copy(ownerValue, 32, valSalt, 0, 8);
                System.Array.Copy(ownerValue, 40, keySalt, 0, 8);

                string password = ownerPassword != null ? ownerPassword : "";
                string codedPassword = SaslPrep.Prepare(password);

                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(codedPassword);

                int length = bytes.Length > 127 ? 127 : bytes.Length;
                byte[] toBeHashed = new byte[length + (8) + 48];

                System.Array.Copy(bytes, 0, toBeHashed, 0, length);
                System.Array.Copy(valSalt, 0, toBeHashed, length, 8);
                System.Array.Copy(userValue, 0, toBeHashed, length + 8, 48);

                Sha256Digest sha256 = new Sha256Digest();
                byte[] iv = sha256.ComputeDigest(toBeHashed);

                if (Revision == 6)
                {
                    // Ensures only the 48 bytes of hash and salts are mixed into each strong-hash
                    // round.
                    if (userValue.Length > 48)
                    {
                        byte[] p = new byte[48];
                        Buffer.BlockCopy(userValue, 0, p, 0, 48);
                        userValue = p;
                    }

                    if (length < bytes.Length)
                    {
                        byte[] p = new byte[length];
                        Buffer.BlockCopy(bytes, 0, p, 0, length);
                        bytes = p;
                    }

                    iv = ComputeStrongHash(bytes, iv, userValue);
                }

                for (int i = 0; i < 32; i++)
                {
                    if (ownerValue[i] != iv[i])
                    {
                        return false;
                    }
                }

                return true;
            }

            // Algorithm 13 Authenticating the recommended user password (revision 2-4)

            md5 = new Md5Digest();

            PadPasswords();

            // authenticate recomended user password 
            byte[] hash = md5.ComputeHash(finalKeyData);

            if (keySize == 128 || revision == 3)
            {
                for (int i = 0; i < 50; i++)
                {
                    hash = md5.ComputeHash(hash);
                }
            }

            byte[] key = new byte[keySize == 128 ? 16 : 5];
            Array.Copy(hash, 0, key, 0, key.Length);

            // initiate RC4 - revision 2 algorithm 3.3 

            byte[] iv2 = new byte[32];

            // 40-bit keys outside revision 3 were encrypted with a single RC4 pass, so one pass
            // decrypts the first 32 bytes of /O.
            if (keySize == 40 && revision != 3)
            {
                SetupRC4(key, 0, key.Length);
                EncryptRC4(ownerValue, 0, iv2.Length, iv2);
            }
            else
            {
                Array.Copy(ownerValue, 0, iv2, 0, iv2.Length);

                // The encryption ran passes 0 to 19, so decryption runs 19 down to 0. Pass 0 uses
                // the hash XOR 0, which is the unmodified key.
                for (int i = 19; i >= 0; i--)
                {
                    // XOR bytes of key with i

                    for (int j = 0; j < key.Length; ++j)
                    {
                        key[j] = (byte)(hash[j] ^ i);
                    }

                    // initiate RC4

                    SetupRC4(key, 0, key.Length);
                    EncryptRC4(iv2, 0, iv2.Length, iv2);
                }
            }

            // Set directly rather than through UserPassword, so the string is unchanged; the
            // ComputeKeys call inside ValidateUserPassword pads these recovered bytes.
            userPasswordData = iv2;

            return ValidateUserPassword(userValue, ownerValue);
        }

        /// <summary>
        /// Each round fills K1 with 64 copies of password, k and optional u. It encrypts K1 with
        /// AES-CBC using k's first 16 bytes as key and next 16 as IV, then uses the first 16
        /// encrypted bytes to choose SHA-256, -384 or -512 for the next k. The result is cut to 32
        /// bytes.
        /// </summary>
        protected byte[] ComputeStrongHash(byte[] password, byte[] k, byte[] u)
        {
            // Algorithm 2.B: Computing a hash (revision 6 and later)

            Sha256Digest SHA256 = new Sha256Digest();
            Sha384Or512Digest SHA384 = new Sha384Or512Digest(384);
            Sha384Or512Digest SHA512 = new Sha384Or512Digest(512);

            DigestAlgorithm[] K_HASHES = {SHA256, SHA384, SHA512};

            byte[] K1 = new byte[65536];

            byte[] key = new byte[16];
            byte[] iv = new byte[16];

            int K_LEN = 0;
            int E = 1;
            byte[] E_CACHE = new byte[65536];

            // At least 64 rounds run; after that a round runs while the last encrypted byte
            // exceeds i - 32. For example, at i=64 a last byte of 40 continues and 20 stops.
            for (int i = 0; i < 64 || i - 32 < E_CACHE[E - 1]; i++)
            {
                K_LEN = 0;

                for (int j = 0; j < 64; j++)
                {
                    // The largest case, 127 + 64 + 48 bytes repeated 64 times, is 15296 bytes and
                    // fits the 65536-byte buffers.
                    System.Buffer.BlockCopy(password, 0, K1, K_LEN, password.Length);
                    K_LEN += password.Length;

                    System.Buffer.BlockCopy(k, 0, K1, K_LEN, k.Length);
                    K_LEN += k.Length;

                    if (u != null)
                    {
                        System.Buffer.BlockCopy(u, 0, K1, K_LEN, u.Length);
                        K_LEN += u.Length;
                    }
                }

                E = K_LEN;

                System.Buffer.BlockCopy(k, 0, key, 0, 16);
                System.Buffer.BlockCopy(k, 16, iv, 0, 16);

                AesCbcCipher mode = new AesCbcCipher();
                mode.Init(true, iv, key);

                // K_LEN is 64 times a whole number of bytes, so it is always a multiple of the
                // 16-byte block.
                for (int j = 0; j < K_LEN; j += 16)
                {
                    mode.ProcessBlock(K1, j, E_CACHE, j);
                }

                int index = 0;

                // Computes the 16-byte big-endian number mod 3 by summing bytes mod 3, which is
                // equivalent because 256 leaves remainder 1 mod 3. For example, a sum of 31 gives
                // index 1, SHA-384.
                for (int j = 0; j < 16; j++)
                {
                    index %= 3;
                    index += E_CACHE[j] % 3;
                    index %= 3;
                }

                k = K_HASHES[index].ComputeDigest(E_CACHE, 0, E);
            }

            if (k.Length > 32)
            {
                byte[] _temp = new byte[32];
                System.Buffer.BlockCopy(k, 0, _temp, 0, 32);

                k = _temp;
            }

            return k;
        }

        /// <summary>
        /// At this level both Encrypt and Decrypt return the given array itself, unchanged.
        /// </summary>
        internal override byte[] Encrypt(byte[] data, int objectNumber, int generation)
        {
            return data;
        }

        internal override byte[] Decrypt(byte[] data, int objectNumber, int generation)
        {
            return data;
        }

        /// <summary>
        /// Writes only Filter, Length, O, U and P, so PrepareForSave should run first to fill
        /// ownerKey and userKey. Permissions is cast to int, keeping its low 32 bits as a signed
        /// value.
        /// </summary>
        internal override PdfCosDictionaryContainer CreateEncryptDictionary()
        {
            PdfCosDictionaryContainer encryptDictionary = new PdfCosDictionaryContainer();

            encryptDictionary[PdfNames.Filter] = PdfNames.Standard;
            encryptDictionary[PdfNames.Length] = new PdfCosNumber(keySize);
            encryptDictionary[PdfNames.O] = new PdfCosString(ownerKey);
            encryptDictionary[PdfNames.U] = new PdfCosString(userKey);
            encryptDictionary[PdfNames.P] = new PdfCosNumber((int) Permissions);

            return encryptDictionary;
        }
    }
}
