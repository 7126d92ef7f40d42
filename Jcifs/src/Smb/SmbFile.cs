/*
 * Exposes the Java class jcifs/smb/SmbFile to .NET as a URLConnection subclass, so managed code
 * can open, inspect, list, copy, rename, delete and print remote SMB resources through JNI. Every
 * constructor, property and method passes its arguments into the static member table _members,
 * invokes the Java member by name and signature, and turns the JNI result back into a managed
 * value. Each overridable member is paired with a static callback and a lazily cached delegate, so
 * the Java runtime can call back into managed subclasses that override it. Constants are copied
 * into callers at compile time, while the static properties read Java static fields on every
 * access.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.Runtime;
using Android.Text;
using Java.Interop;

namespace Jcifs.Smb
{
    //Metadata.xml XPath class reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']"
    [global::Android.Runtime.Register("jcifs/smb/SmbFile", DoNotGenerateAcw = true)]
    public class SmbFile : global::Java.Net.URLConnection
    {
        /// <summary>
        /// The attribute constants ReadOnly 1, Hidden 2, System 4, Volume 8, Directory 16 and
        /// Archive 32 each use a distinct single bit, so they combine with bitwise OR and are
        /// tested with AND; for example AttrReadonly | AttrHidden = 3, and (3 &amp; AttrDirectory)
        /// is 0.
        /// </summary>
        [global::Android.Runtime.Register("ATTR_ARCHIVE")]
        public const int AttrArchive = 32;

        [global::Android.Runtime.Register("ATTR_DIRECTORY")]
        public const int AttrDirectory = 16;

        [global::Android.Runtime.Register("ATTR_HIDDEN")]
        public const int AttrHidden = 2;

        [global::Android.Runtime.Register("ATTR_READONLY")]
        public const int AttrReadonly = 1;

        [global::Android.Runtime.Register("ATTR_SYSTEM")]
        public const int AttrSystem = 4;

        [global::Android.Runtime.Register("ATTR_VOLUME")]
        public const int AttrVolume = 8;

        /// <summary>
        /// The share constants Read 1, Write 2 and Delete 4 are single bits, so all three combined
        /// give 7; FileNoShare is 0 and adds no bit, which means it can only be checked by
        /// equality, never by masking.
        /// </summary>
        [global::Android.Runtime.Register("FILE_NO_SHARE")]
        public const int FileNoShare = 0;

        [global::Android.Runtime.Register("FILE_SHARE_DELETE")]
        public const int FileShareDelete = 4;

        [global::Android.Runtime.Register("FILE_SHARE_READ")]
        public const int FileShareRead = 1;

        [global::Android.Runtime.Register("FILE_SHARE_WRITE")]
        public const int FileShareWrite = 2;

        /// <summary>
        /// The type constants Filesystem 1, Workgroup 2, Server 4, Share 8, NamedPipe 16, Printer
        /// 32 and Comm 64 are seven distinct powers of two, so a single value names exactly one of
        /// them when compared for equality.
        /// </summary>
        [global::Android.Runtime.Register("TYPE_COMM")]
        public const int TypeComm = 64;

        [global::Android.Runtime.Register("TYPE_FILESYSTEM")]
        public const int TypeFilesystem = 1;

        [global::Android.Runtime.Register("TYPE_NAMED_PIPE")]
        public const int TypeNamedPipe = 16;

        [global::Android.Runtime.Register("TYPE_PRINTER")]
        public const int TypePrinter = 32;

        [global::Android.Runtime.Register("TYPE_SERVER")]
        public const int TypeServer = 4;

        [global::Android.Runtime.Register("TYPE_SHARE")]
        public const int TypeShare = 8;

        [global::Android.Runtime.Register("TYPE_WORKGROUP")]
        public const int TypeWorkgroup = 2;

        /// <summary>
        /// Gathers further constants and static fields of the Java type; the properties reach the
        /// Java class through the outer class's private _members. A const here is copied into the
        /// calling assembly when that assembly compiles, while each property makes a fresh JNI read
        /// of the Java static field on every get, so only the properties can see a value that Java
        /// changes at run time.
        /// </summary>
        public static class InterfaceConsts
        {
            /// <summary>
            /// The Cap* values are single bits: RawMode 1, MpxMode 2, Unicode 4, LargeFiles 8,
            /// NtSmbs 16, RpcRemoteApis 32, Status32 64, LevelIiOplocks 128, LockAndRead 256,
            /// NtFind 512, Dfs 4096, plus bit 31 for ExtendedSecurity; CapNone is 0.
            /// </summary>
            [global::Android.Runtime.Register("CAP_STATUS32")]
            public const int CapStatus32 = 64;

            [global::Android.Runtime.Register("ATTR_TEMPORARY")]
            public const int AttrTemporary = 256;

            /// <summary>
            /// The Flags2* values are single bits: LongFilenames 1, ExtendedAttributes 2,
            /// SecuritySignatures 4, ExtendedSecurityNegotiation 2048, ResolvePathsInDfs 4096,
            /// PermitReadIfExecutePerm 8192, Status32 16384, Unicode 32768; Flags2None is 0. The
            /// same number can appear in another family, such as CapDfs 4096, so a value only means
            /// something next to the field it belongs to.
            /// </summary>
            [global::Android.Runtime.Register("FLAGS2_RESOLVE_PATHS_IN_DFS")]
            public const int Flags2ResolvePathsInDfs = 4096;

            /// <summary>
            /// -2147483648 is int.MinValue, meaning only bit 31 (0x80000000) is set; it is written
            /// as a negative number because int is signed. Any mask that contains it is negative,
            /// so test it with (x &amp; CapExtendedSecurity) != 0 and never with x &gt; 0.
            /// </summary>
            [global::Android.Runtime.Register("CAP_EXTENDED_SECURITY")]
            public const int CapExtendedSecurity = -2147483648;

            /// <summary>
            /// This compile-time default is 30000, which is 5000 less than DefaultSoTimeout and
            /// DefaultConnTimeout (both 35000); the live value is the ResponseTimeout property.
            /// </summary>
            [global::Android.Runtime.Register("DEFAULT_RESPONSE_TIMEOUT")]
            public const int DefaultResponseTimeout = 30000;

            /// <summary>
            /// The Flags* names form two groups that reuse the same bit positions: TargetMustBeFile
            /// 1 and LockAndReadWriteAndUnlock 1, TargetMustBeDirectory 2 and ReceiveBufferPosted
            /// 2, CopySourceModeAscii 8 and PathNamesCaseless 8, VerifyAllWrites 16 and
            /// PathNamesCanonicalized 16, TreeCopy 32 and OplockRequestedOrGranted 32. A set bit
            /// alone therefore cannot tell which name applies.
            /// </summary>
            [global::Android.Runtime.Register("FLAGS_TARGET_MUST_BE_DIRECTORY")]
            public const int FlagsTargetMustBeDirectory = 2;

            /// <summary>
            /// 16384 is bit 14 (0x4000); together with Flags2Unicode 32768 (bit 15) it fills the
            /// top two bits of a 16-bit value.
            /// </summary>
            [global::Android.Runtime.Register("FLAGS2_STATUS32")]
            public const int Flags2Status32 = 16384;

            [global::Android.Runtime.Register("FLAGS2_SECURITY_SIGNATURES")]
            public const int Flags2SecuritySignatures = 4;

            /// <summary>
            /// The Generic* rights take the top four bits: All 0x10000000, Execute 0x20000000,
            /// Write 0x40000000, Read 0x80000000. Read is therefore negative, and GenericRead |
            /// GenericWrite = -2147483648 + 1073741824 = -1073741824 (0xC0000000).
            /// </summary>
            [global::Android.Runtime.Register("GENERIC_WRITE")]
            public const int GenericWrite = 1073741824;

            /// <summary>
            /// The *Offset constants (Cmd 4, ErrorCode 5, Flags 9, Signature 14, Tid 24) all lie
            /// below HeaderLength 32.
            /// </summary>
            [global::Android.Runtime.Register("SIGNATURE_OFFSET")]
            public const int SignatureOffset = 14;

            [global::Android.Runtime.Register("DEFAULT_SO_TIMEOUT")]
            public const int DefaultSoTimeout = 35000;

            /// <summary>
            /// The File* access bits fill the low nine bits: ReadData 1, WriteData 2, AppendData 4,
            /// ReadEa 8, WriteEa 16, Execute 32, Delete 64, ReadAttributes 128, WriteAttributes
            /// 256; all of them together give 511. FileDelete 64 is a different bit from Delete
            /// 65536.
            /// </summary>
            [global::Android.Runtime.Register("FILE_DELETE")]
            public const int FileDelete = 64;

            [global::Android.Runtime.Register("FILE_APPEND_DATA")]
            public const int FileAppendData = 4;

            [global::Android.Runtime.Register("FILE_WRITE_ATTRIBUTES")]
            public const int FileWriteAttributes = 256;

            [global::Android.Runtime.Register("FLAGS2")]
            public static int Flags2
            {
                // A JNI int read happens on every access; cache the result in a local if a loop
                // needs it many times.
                get { return _members.StaticFields.GetInt32Value("FLAGS2.I"); }
            }

            [global::Android.Runtime.Register("OEM_ENCODING")]
            public static string OemEncoding
            {
                // GetObjectValue returns a local reference to the Java string, and GetString with
                // TransferLocalRef converts it to a .NET string and releases that reference, so no
                // local reference is left behind on each read.
                get { return global::Android.Runtime.JNIEnv.GetString(_members.StaticFields.GetObjectValue("OEM_ENCODING.Ljava/lang/String;").Handle, JniHandleOwnership.TransferLocalRef); }
            }

            [global::Android.Runtime.Register("FLAGS_LOCK_AND_READ_WRITE_AND_UNLOCK")]
            public const int FlagsLockAndReadWriteAndUnlock = 1;

            [global::Android.Runtime.Register("TZ")]
            public static global::Java.Util.TimeZone Tz
            {
                // The descriptor uses the object form L<class>; ending in a semicolon, which must
                // spell the field's Java class exactly.
                get
                {
                    // TransferLocalRef hands the local reference to the returned wrapper, so the
                    // caller must not delete it separately.
                    return global::Java.Lang.Object.GetObject<global::Java.Util.TimeZone>(_members.StaticFields.GetObjectValue("TZ.Ljava/util/TimeZone;").Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            [global::Android.Runtime.Register("LADDR")]
            public static global::Java.Net.InetAddress Laddr
            {
                get
                {
                    // The getter returns a wrapper of the Java InetAddress currently stored in the
                    // field; a later reassignment on the Java side is seen only on the next get.
                    return global::Java.Lang.Object.GetObject<global::Java.Net.InetAddress>(_members.StaticFields.GetObjectValue("LADDR.Ljava/net/InetAddress;").Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            /// <summary>
            /// 11644473600000 ms is 11644473600 s, which is 134774 days × 86400 s. The value
            /// exceeds int's maximum of 2147483647, so the L suffix and the long type are required.
            /// </summary>
            [global::Android.Runtime.Register("MILLISECONDS_BETWEEN_1970_AND_1601")]
            public const long MillisecondsBetween1970And1601 = 11644473600000L;

            [global::Android.Runtime.Register("FLAGS_TARGET_MUST_BE_FILE")]
            public const int FlagsTargetMustBeFile = 1;

            /// <summary>
            /// OpenFunctionFailIfExists is 0 while OpenFunctionOverwriteIfExists is 32; because the
            /// first sets no bit, the two can only be told apart by comparing equality on the
            /// relevant bits.
            /// </summary>
            [global::Android.Runtime.Register("OPEN_FUNCTION_FAIL_IF_EXISTS")]
            public const int OpenFunctionFailIfExists = 0;

            [global::Android.Runtime.Register("WRITE_OWNER")]
            public const int WriteOwner = 524288;

            [global::Android.Runtime.Register("ERROR_CODE_OFFSET")]
            public const int ErrorCodeOffset = 5;

            /// <summary>
            /// Delete, ReadControl, WriteDac, WriteOwner and Synchronize take bits 16 to 20 (65536
            /// up to 1048576), above the nine File* bits and below the Generic* bits, so they
            /// combine with both without overlap.
            /// </summary>
            [global::Android.Runtime.Register("DELETE")]
            public const int Delete = 65536;

            [global::Android.Runtime.Register("FILE_READ_ATTRIBUTES")]
            public const int FileReadAttributes = 128;

            /// <summary>
            /// The default is the compile-time 10; the MaxMpxCount property reads the current Java
            /// value, which may differ.
            /// </summary>
            [global::Android.Runtime.Register("DEFAULT_MAX_MPX_COUNT")]
            public const int DefaultMaxMpxCount = 10;

            [global::Android.Runtime.Register("FLAGS_RECEIVE_BUFFER_POSTED")]
            public const int FlagsReceiveBufferPosted = 2;

            /// <summary>
            /// The type code Z in the descriptor marks a Java boolean, read by GetBooleanValue;
            /// using GetInt32Value on it would fail the field lookup.
            /// </summary>
            [global::Android.Runtime.Register("USE_NTSTATUS")]
            public static bool UseNtstatus
            {
                get { return _members.StaticFields.GetBooleanValue("USE_NTSTATUS.Z"); }
            }

            [global::Android.Runtime.Register("FLAGS2_NONE")]
            public const int Flags2None = 0;

            [global::Android.Runtime.Register("FLAGS_PATH_NAMES_CANONICALIZED")]
            public const int FlagsPathNamesCanonicalized = 16;

            [global::Android.Runtime.Register("FLAGS_PATH_NAMES_CASELESS")]
            public const int FlagsPathNamesCaseless = 8;

            [global::Android.Runtime.Register("TID_OFFSET")]
            public const int TidOffset = 24;

            /// <summary>
            /// 60416 equals 59 × 1024; RcvBufSize reads the live Java field, while this const stays
            /// fixed in callers.
            /// </summary>
            [global::Android.Runtime.Register("DEFAULT_RCV_BUF_SIZE")]
            public const int DefaultRcvBufSize = 60416;

            /// <summary>
            /// Several settings come in pairs: a Default* const, such as DefaultResponseTimeout
            /// 30000, and a property that reads the Java static field of the same name without the
            /// prefix. Use the property when the current value matters.
            /// </summary>
            [global::Android.Runtime.Register("RESPONSE_TIMEOUT")]
            public static int ResponseTimeout
            {
                get { return _members.StaticFields.GetInt32Value("RESPONSE_TIMEOUT.I"); }
            }

            [global::Android.Runtime.Register("MAX_MPX_COUNT")]
            public static int MaxMpxCount
            {
                get { return _members.StaticFields.GetInt32Value("MAX_MPX_COUNT.I"); }
            }

            [global::Android.Runtime.Register("FLAGS_RESPONSE")]
            public const int FlagsResponse = 128;

            [global::Android.Runtime.Register("GENERIC_EXECUTE")]
            public const int GenericExecute = 536870912;

            [global::Android.Runtime.Register("WRITE_DAC")]
            public const int WriteDac = 262144;

            [global::Android.Runtime.Register("FILE_READ_DATA")]
            public const int FileReadData = 1;

            [global::Android.Runtime.Register("CONN_TIMEOUT")]
            public static int ConnTimeout
            {
                get { return _members.StaticFields.GetInt32Value("CONN_TIMEOUT.I"); }
            }

            [global::Android.Runtime.Register("FILE_WRITE_EA")]
            public const int FileWriteEa = 16;

            /// <summary>
            /// The same bit pattern as CapExtendedSecurity (int.MinValue); the two belong to
            /// different families and are not interchangeable.
            /// </summary>
            [global::Android.Runtime.Register("GENERIC_READ")]
            public const int GenericRead = -2147483648;

            [global::Android.Runtime.Register("NATIVE_OS")]
            public static string NativeOs
            {
                get { return global::Android.Runtime.JNIEnv.GetString(_members.StaticFields.GetObjectValue("NATIVE_OS.Ljava/lang/String;").Handle, JniHandleOwnership.TransferLocalRef); }
            }

            [global::Android.Runtime.Register("CAP_LOCK_AND_READ")]
            public const int CapLockAndRead = 256;

            /// <summary>
            /// A .NET compile-time string, unlike OemEncoding, which is fetched from Java on each
            /// access.
            /// </summary>
            [global::Android.Runtime.Register("UNI_ENCODING")]
            public const string UniEncoding = "UTF-16LE";

            [global::Android.Runtime.Register("USE_NTSMBS")]
            public static bool UseNtsmbs
            {
                get { return _members.StaticFields.GetBooleanValue("USE_NTSMBS.Z"); }
            }

            [global::Android.Runtime.Register("FLAGS2_PERMIT_READ_IF_EXECUTE_PERM")]
            public const int Flags2PermitReadIfExecutePerm = 8192;

            [global::Android.Runtime.Register("FILE_READ_EA")]
            public const int FileReadEa = 8;

            [global::Android.Runtime.Register("VC_NUMBER")]
            public const int VcNumber = 1;

            /// <summary>
            /// Live counterpart of DefaultSsnLimit 250; reads the Java int field each time.
            /// </summary>
            [global::Android.Runtime.Register("SSN_LIMIT")]
            public static int SsnLimit
            {
                get { return _members.StaticFields.GetInt32Value("SSN_LIMIT.I"); }
            }

            [global::Android.Runtime.Register("FLAGS2_LONG_FILENAMES")]
            public const int Flags2LongFilenames = 1;

            [global::Android.Runtime.Register("FLAGS_COPY_TARGET_MODE_ASCII")]
            public const int FlagsCopyTargetModeAscii = 4;

            [global::Android.Runtime.Register("SND_BUF_SIZE")]
            public static int SndBufSize
            {
                get { return _members.StaticFields.GetInt32Value("SND_BUF_SIZE.I"); }
            }

            [global::Android.Runtime.Register("ATTR_NORMAL")]
            public const int AttrNormal = 128;

            [global::Android.Runtime.Register("READ_CONTROL")]
            public const int ReadControl = 131072;

            [global::Android.Runtime.Register("SYNCHRONIZE")]
            public const int Synchronize = 1048576;

            /// <summary>
            /// Reads the current Java CAPABILITIES field; DefaultCapabilities is read the same way,
            /// so neither is fixed at compile time.
            /// </summary>
            [global::Android.Runtime.Register("CAPABILITIES")]
            public static int Capabilities
            {
                get { return _members.StaticFields.GetInt32Value("CAPABILITIES.I"); }
            }

            [global::Android.Runtime.Register("FORCE_UNICODE")]
            public static bool ForceUnicode
            {
                get { return _members.StaticFields.GetBooleanValue("FORCE_UNICODE.Z"); }
            }

            [global::Android.Runtime.Register("CAP_MPX_MODE")]
            public const int CapMpxMode = 2;

            /// <summary>
            /// 32 has the same numeric value as FileExecute, FlagsTreeCopy and CapRpcRemoteApis;
            /// only the family of the field it goes into gives it meaning.
            /// </summary>
            [global::Android.Runtime.Register("OPEN_FUNCTION_OVERWRITE_IF_EXISTS")]
            public const int OpenFunctionOverwriteIfExists = 32;

            [global::Android.Runtime.Register("FLAGS2_EXTENDED_ATTRIBUTES")]
            public const int Flags2ExtendedAttributes = 2;

            [global::Android.Runtime.Register("FLAGS_TREE_COPY")]
            public const int FlagsTreeCopy = 32;

            [global::Android.Runtime.Register("FILE_EXECUTE")]
            public const int FileExecute = 32;

            [global::Android.Runtime.Register("CAP_NONE")]
            public const int CapNone = 0;

            /// <summary>
            /// GetObject&lt;SmbTransport&gt; builds the managed wrapper type for the Java object,
            /// so the managed SmbTransport binding must be available for the cast to succeed.
            /// </summary>
            [global::Android.Runtime.Register("NULL_TRANSPORT")]
            public static global::Jcifs.Smb.SmbTransport NullTransport
            {
                get
                {
                    return global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbTransport>(_members.StaticFields.GetObjectValue("NULL_TRANSPORT.Ljcifs/smb/SmbTransport;").Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            [global::Android.Runtime.Register("DEFAULT_PORT")]
            public const int DefaultPort = 445;

            [global::Android.Runtime.Register("CAP_RAW_MODE")]
            public const int CapRawMode = 1;

            [global::Android.Runtime.Register("FLAGS2_UNICODE")]
            public const int Flags2Unicode = 32768;

            /// <summary>
            /// SecurityShare 0 and SecurityUser 1 are alternatives to compare with ==, not bits to
            /// combine.
            /// </summary>
            [global::Android.Runtime.Register("SECURITY_SHARE")]
            public const int SecurityShare = 0;

            /// <summary>
            /// Each get creates a wrapper over the Java LinkedList referenced by the field at that
            /// moment.
            /// </summary>
            [global::Android.Runtime.Register("CONNECTIONS")]
            public static global::Java.Util.LinkedList Connections
            {
                get
                {
                    return global::Java.Lang.Object.GetObject<global::Java.Util.LinkedList>(_members.StaticFields.GetObjectValue("CONNECTIONS.Ljava/util/LinkedList;").Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            [global::Android.Runtime.Register("GENERIC_ALL")]
            public const int GenericAll = 268435456;

            [global::Android.Runtime.Register("PID")]
            public static int Pid
            {
                get { return _members.StaticFields.GetInt32Value("PID.I"); }
            }

            /// <summary>
            /// The header length 32 is greater than every *Offset constant shown, the largest being
            /// TidOffset 24.
            /// </summary>
            [global::Android.Runtime.Register("HEADER_LENGTH")]
            public const int HeaderLength = 32;

            [global::Android.Runtime.Register("CAP_LARGE_FILES")]
            public const int CapLargeFiles = 8;

            [global::Android.Runtime.Register("FLAGS_OPLOCK_REQUESTED_OR_GRANTED")]
            public const int FlagsOplockRequestedOrGranted = 32;

            [global::Android.Runtime.Register("FLAGS_OFFSET")]
            public const int FlagsOffset = 9;

            [global::Android.Runtime.Register("CAP_RPC_REMOTE_APIS")]
            public const int CapRpcRemoteApis = 32;

            [global::Android.Runtime.Register("SIGNPREF")]
            public static bool Signpref
            {
                get { return _members.StaticFields.GetBooleanValue("SIGNPREF.Z"); }
            }

            [global::Android.Runtime.Register("USE_BATCHING")]
            public static bool UseBatching
            {
                get { return _members.StaticFields.GetBooleanValue("USE_BATCHING.Z"); }
            }

            [global::Android.Runtime.Register("CAP_LEVEL_II_OPLOCKS")]
            public const int CapLevelIiOplocks = 128;

            /// <summary>
            /// A JNI int read of the Java LPORT field; it is paired with Laddr above.
            /// </summary>
            [global::Android.Runtime.Register("LPORT")]
            public static int Lport
            {
                get { return _members.StaticFields.GetInt32Value("LPORT.I"); }
            }

            [global::Android.Runtime.Register("CAP_UNICODE")]
            public const int CapUnicode = 4;

            [global::Android.Runtime.Register("TCP_NODELAY")]
            public static bool TcpNodelay
            {
                get { return _members.StaticFields.GetBooleanValue("TCP_NODELAY.Z"); }
            }

            [global::Android.Runtime.Register("FLAGS_COPY_SOURCE_MODE_ASCII")]
            public const int FlagsCopySourceModeAscii = 8;

            [global::Android.Runtime.Register("FLAGS_VERIFY_ALL_WRITES")]
            public const int FlagsVerifyAllWrites = 16;

            [global::Android.Runtime.Register("RCV_BUF_SIZE")]
            public static int RcvBufSize
            {
                get { return _members.StaticFields.GetInt32Value("RCV_BUF_SIZE.I"); }
            }

            [global::Android.Runtime.Register("SO_TIMEOUT")]
            public static int SoTimeout
            {
                get { return _members.StaticFields.GetInt32Value("SO_TIMEOUT.I"); }
            }

            /// <summary>
            /// 4096 is also Flags2ResolvePathsInDfs; the Cap and Flags2 families are separate
            /// numbering spaces.
            /// </summary>
            [global::Android.Runtime.Register("CAP_DFS")]
            public const int CapDfs = 4096;

            [global::Android.Runtime.Register("FLAGS_NONE")]
            public const int FlagsNone = 0;

            /// <summary>
            /// AttrCompressed 2048, AttrTemporary 256 and AttrNormal 128 extend the outer Attr*
            /// bits 1 to 32 without colliding with them.
            /// </summary>
            [global::Android.Runtime.Register("ATTR_COMPRESSED")]
            public const int AttrCompressed = 2048;

            [global::Android.Runtime.Register("FLAGS2_EXTENDED_SECURITY_NEGOTIATION")]
            public const int Flags2ExtendedSecurityNegotiation = 2048;

            [global::Android.Runtime.Register("DEFAULT_SND_BUF_SIZE")]
            public const int DefaultSndBufSize = 16644;

            [global::Android.Runtime.Register("DEFAULT_CAPABILITIES")]
            public static int DefaultCapabilities
            {
                get { return _members.StaticFields.GetInt32Value("DEFAULT_CAPABILITIES.I"); }
            }

            [global::Android.Runtime.Register("NATIVE_LANMAN")]
            public static string NativeLanman
            {
                get { return global::Android.Runtime.JNIEnv.GetString(_members.StaticFields.GetObjectValue("NATIVE_LANMAN.Ljava/lang/String;").Handle, JniHandleOwnership.TransferLocalRef); }
            }

            [global::Android.Runtime.Register("SECURITY_USER")]
            public const int SecurityUser = 1;

            /// <summary>
            /// The default flags are read from Java like Flags2, so the default and the live value
            /// can both be compared at run time.
            /// </summary>
            [global::Android.Runtime.Register("DEFAULT_FLAGS2")]
            public static int DefaultFlags2
            {
                get { return _members.StaticFields.GetInt32Value("DEFAULT_FLAGS2.I"); }
            }

            [global::Android.Runtime.Register("FILE_WRITE_DATA")]
            public const int FileWriteData = 2;

            /// <summary>
            /// Converted from a Java string on every access, releasing the local reference each
            /// time.
            /// </summary>
            [global::Android.Runtime.Register("NETBIOS_HOSTNAME")]
            public static string NetbiosHostname
            {
                get { return global::Android.Runtime.JNIEnv.GetString(_members.StaticFields.GetObjectValue("NETBIOS_HOSTNAME.Ljava/lang/String;").Handle, JniHandleOwnership.TransferLocalRef); }
            }

            [global::Android.Runtime.Register("LM_COMPATIBILITY")]
            public static int LmCompatibility
            {
                get { return _members.StaticFields.GetInt32Value("LM_COMPATIBILITY.I"); }
            }

            [global::Android.Runtime.Register("CAP_NT_FIND")]
            public const int CapNtFind = 512;

            [global::Android.Runtime.Register("CAP_NT_SMBS")]
            public const int CapNtSmbs = 16;

            [global::Android.Runtime.Register("CMD_OFFSET")]
            public const int CmdOffset = 4;

            [global::Android.Runtime.Register("DEFAULT_CONN_TIMEOUT")]
            public const int DefaultConnTimeout = 35000;

            [global::Android.Runtime.Register("DEFAULT_SSN_LIMIT")]
            public const int DefaultSsnLimit = 250;

            [global::Android.Runtime.Register("FLAGS_NOTIFY_OF_MODIFY_ACTION")]
            public const int FlagsNotifyOfModifyAction = 64;

            [global::Android.Runtime.Register("USE_EXTSEC")]
            public static bool UseExtsec
            {
                get { return _members.StaticFields.GetBooleanValue("USE_EXTSEC.Z"); }
            }

            [global::Android.Runtime.Register("USE_UNICODE")]
            public static bool UseUnicode
            {
                get { return _members.StaticFields.GetBooleanValue("USE_UNICODE.Z"); }
            }
        }

        /// <summary>
        /// The Java class handle for jcifs/smb/SmbFile, held by the peer type; callers borrow it
        /// and must not delete it.
        /// </summary>
        internal static IntPtr class_ref
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        protected override IntPtr ThresholdClass
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        protected override global::System.Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// A protected Java static field, visible only to subclasses; reads and writes go straight
        /// to the Java field shared by all instances.
        /// </summary>
        [global::Android.Runtime.Register("dfs")]
        protected static global::Jcifs.Smb.Dfs Dfs
        {
            get
            {
                // The descriptor names the Java field dfs of type jcifs/smb/Dfs; the getter wraps
                // the returned local reference and takes ownership of it.
                return global::Java.Lang.Object.GetObject<global::Jcifs.Smb.Dfs>(_members.StaticFields.GetObjectValue("dfs.Ljcifs/smb/Dfs;").Handle, JniHandleOwnership.TransferLocalRef);
            }
            set
            {
                // The setter needs a JNI reference to store, so it makes a local reference to the
                // managed wrapper's Java object.
                IntPtr local_value = JNIEnv.ToLocalJniHandle(value);
                try
                {
                    // SetValue stores the reference into the Java field; Java keeps its own strong
                    // reference, so the local one can then be dropped.
                    _members.StaticFields.SetValue("dfs.Ljcifs/smb/Dfs;", new JniObjectReference(local_value));
                }
                finally
                {
                    // Running in finally releases the local reference even if SetValue throws, so
                    // repeated sets do not use up the local-reference table.
                    JNIEnv.DeleteLocalRef(local_value);
                }
            }
        }
        /// <summary>
        /// The runtime uses this constructor to wrap an existing Java SmbFile handle; transfer says
        /// whether the wrapper takes over that reference or only copies it.
        /// </summary>
        protected SmbFile(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// The single member table for this class, keyed by the JNI class name and the managed
        /// type; every field access and invocation in this file resolves its IDs through it and
        /// caches them there.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("jcifs/smb/SmbFile", typeof(global::Jcifs.Smb.SmbFile));

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/constructor[@name='SmbFile' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [Register(".ctor", "(Ljava/lang/String;)V", "")]
        public unsafe SmbFile(string url) : base(IntPtr.Zero, JniHandleOwnership.DoNotRegister)
        {
            // A non-zero handle means the Java object already exists, for example when Java
            // created it and activated this managed peer, so creating another Java instance would
            // duplicate it; the constructor returns at once.
            if (((global::Java.Lang.Object)this).Handle != IntPtr.Zero)
                return;
            // JNI needs a java.lang.String, so the .NET string is copied into a new local
            // reference that is freed in finally.
            global::System.IntPtr local_url = JNIEnv.NewString(url);
            const global::System.String __id = "(Ljava/lang/String;)V";
            try
            {
                // The argument array lives on the stack for the call only; its length must equal
                // the number of parameters in __id.
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(local_url);
                // Passing GetType() lets a managed subclass create an instance of its own
                // registered Java class instead of plain SmbFile; the JNI signature in __id
                // selects which Java constructor is meant.
                var __r = _members.InstanceMethods.StartCreateInstance(__id, ((global::Java.Lang.Object)this).GetType(), __args);
                // SetHandle must come before FinishCreateInstance, because finishing runs the Java
                // constructor on this object's handle; TransferLocalRef makes the wrapper own the
                // new reference.
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                // Completes construction by invoking the Java constructor with the same arguments;
                // a Java exception here surfaces as a managed exception after SetHandle has
                // already run.
                _members.InstanceMethods.FinishCreateInstance(__id, this, __args);
            }
            finally
            {
                // Frees the temporary string reference; the Java object keeps whatever it needs
                // from its own copy.
                JNIEnv.DeleteLocalRef(local_url);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/constructor[@name='SmbFile' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
        [Register(".ctor", "(Ljava/lang/String;Ljava/lang/String;)V", "")]
        public unsafe SmbFile(string context, string name) : base(IntPtr.Zero, JniHandleOwnership.DoNotRegister)
        {
            if (((global::Java.Lang.Object)this).Handle != IntPtr.Zero)
                return;
            // Both strings are converted before the try, and each local reference is freed in
            // finally.
            global::System.IntPtr local_context = JNIEnv.NewString(context);
            global::System.IntPtr local_name = JNIEnv.NewString(name);
            const global::System.String __id = "(Ljava/lang/String;Ljava/lang/String;)V";
            try
            {
                // Two arguments in the order of the signature: context first, then name.
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                __args[0] = new JniArgumentValue(local_context);
                __args[1] = new JniArgumentValue(local_name);
                var __r = _members.InstanceMethods.StartCreateInstance(__id, ((global::Java.Lang.Object)this).GetType(), __args);
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance(__id, this, __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(local_context);
                JNIEnv.DeleteLocalRef(local_name);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/constructor[@name='SmbFile' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='jcifs.smb.NtlmPasswordAuthentication']]"
        [Register(".ctor", "(Ljava/lang/String;Ljava/lang/String;Ljcifs/smb/NtlmPasswordAuthentication;)V", "")]
        public unsafe SmbFile(string context, string name, global::Jcifs.Smb.NtlmPasswordAuthentication auth) : base(IntPtr.Zero, JniHandleOwnership.DoNotRegister)
        {
            if (((global::Java.Lang.Object)this).Handle != IntPtr.Zero)
                return;
            global::System.IntPtr local_context = JNIEnv.NewString(context);
            global::System.IntPtr local_name = JNIEnv.NewString(name);
            const global::System.String __id = "(Ljava/lang/String;Ljava/lang/String;Ljcifs/smb/NtlmPasswordAuthentication;)V";
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[3];
                __args[0] = new JniArgumentValue(local_context);
                __args[1] = new JniArgumentValue(local_name);
                // A null auth is sent as IntPtr.Zero, which Java receives as a null reference;
                // otherwise the wrapper's existing handle is borrowed, not duplicated.
                __args[2] = new JniArgumentValue(auth == null ? IntPtr.Zero : ((global::Java.Lang.Object)auth).Handle);
                var __r = _members.InstanceMethods.StartCreateInstance(__id, ((global::Java.Lang.Object)this).GetType(), __args);
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance(__id, this, __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(local_context);
                JNIEnv.DeleteLocalRef(local_name);
                // Keeps the auth wrapper reachable until the Java call returns, so the collector
                // cannot finalize it and invalidate the borrowed handle mid-call.
                GC.KeepAlive(auth);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/constructor[@name='SmbFile' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='jcifs.smb.NtlmPasswordAuthentication'] and parameter[4][@type='int']]"
        [Register(".ctor", "(Ljava/lang/String;Ljava/lang/String;Ljcifs/smb/NtlmPasswordAuthentication;I)V", "")]
        public unsafe SmbFile(string context, string name, global::Jcifs.Smb.NtlmPasswordAuthentication auth, int shareAccess) : base(IntPtr.Zero, JniHandleOwnership.DoNotRegister)
        {
            if (((global::Java.Lang.Object)this).Handle != IntPtr.Zero)
                return;
            // Same sequence as the three-argument form, with shareAccess appended as a fourth JNI
            // argument.
            global::System.IntPtr local_context = JNIEnv.NewString(context);
            global::System.IntPtr local_name = JNIEnv.NewString(name);
            const global::System.String __id = "(Ljava/lang/String;Ljava/lang/String;Ljcifs/smb/NtlmPasswordAuthentication;I)V";
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[4];
                __args[0] = new JniArgumentValue(local_context);
                __args[1] = new JniArgumentValue(local_name);
                __args[2] = new JniArgumentValue(auth == null ? IntPtr.Zero : ((global::Java.Lang.Object)auth).Handle);
                // shareAccess is passed unchanged as a Java int; for example FileShareRead |
                // FileShareWrite sends 3.
                __args[3] = new JniArgumentValue(shareAccess);
                var __r = _members.InstanceMethods.StartCreateInstance(__id, ((global::Java.Lang.Object)this).GetType(), __args);
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance(__id, this, __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(local_context);
                JNIEnv.DeleteLocalRef(local_name);
                GC.KeepAlive(auth);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/constructor[@name='SmbFile' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='jcifs.smb.NtlmPasswordAuthentication']]"
        [Register(".ctor", "(Ljava/lang/String;Ljcifs/smb/NtlmPasswordAuthentication;)V", "")]
        public unsafe SmbFile(string url, global::Jcifs.Smb.NtlmPasswordAuthentication auth) : base(IntPtr.Zero, JniHandleOwnership.DoNotRegister)
        {
            if (((global::Java.Lang.Object)this).Handle != IntPtr.Zero)
                return;
            // Only the URL string needs a local reference; auth is borrowed from its wrapper, so
            // only local_url is deleted in finally.
            global::System.IntPtr local_url = JNIEnv.NewString(url);
            const global::System.String __id = "(Ljava/lang/String;Ljcifs/smb/NtlmPasswordAuthentication;)V";
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                __args[0] = new JniArgumentValue(local_url);
                __args[1] = new JniArgumentValue(auth == null ? IntPtr.Zero : ((global::Java.Lang.Object)auth).Handle);
                var __r = _members.InstanceMethods.StartCreateInstance(__id, ((global::Java.Lang.Object)this).GetType(), __args);
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance(__id, this, __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(local_url);
                GC.KeepAlive(auth);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/constructor[@name='SmbFile' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='jcifs.smb.NtlmPasswordAuthentication'] and parameter[3][@type='int']]"
        [Register(".ctor", "(Ljava/lang/String;Ljcifs/smb/NtlmPasswordAuthentication;I)V", "")]
        public unsafe SmbFile(string url, global::Jcifs.Smb.NtlmPasswordAuthentication auth, int shareAccess) : base(IntPtr.Zero, JniHandleOwnership.DoNotRegister)
        {
            if (((global::Java.Lang.Object)this).Handle != IntPtr.Zero)
                return;
            global::System.IntPtr local_url = JNIEnv.NewString(url);
            const global::System.String __id = "(Ljava/lang/String;Ljcifs/smb/NtlmPasswordAuthentication;I)V";
            try
            {
                // The three arguments follow the signature order: URL string, auth handle or null,
                // then the int share mode.
                JniArgumentValue* __args = stackalloc JniArgumentValue[3];
                __args[0] = new JniArgumentValue(local_url);
                __args[1] = new JniArgumentValue(auth == null ? IntPtr.Zero : ((global::Java.Lang.Object)auth).Handle);
                __args[2] = new JniArgumentValue(shareAccess);
                var __r = _members.InstanceMethods.StartCreateInstance(__id, ((global::Java.Lang.Object)this).GetType(), __args);
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance(__id, this, __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(local_url);
                GC.KeepAlive(auth);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/constructor[@name='SmbFile' and count(parameter)=1 and parameter[1][@type='java.net.URL']]"
        [Register(".ctor", "(Ljava/net/URL;)V", "")]
        public unsafe SmbFile(global::Java.Net.URL url) : base(IntPtr.Zero, JniHandleOwnership.DoNotRegister)
        {
            if (((global::Java.Lang.Object)this).Handle != IntPtr.Zero)
                return;
            // No string conversion is needed here, so no local reference is created and only
            // GC.KeepAlive remains in finally.
            const global::System.String __id = "(Ljava/net/URL;)V";
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // A null java.net.URL wrapper becomes a null Java reference; a non-null one lends
                // its handle for the call only.
                __args[0] = new JniArgumentValue((url == null) ? IntPtr.Zero : ((global::Java.Lang.Object)url).Handle);
                var __r = _members.InstanceMethods.StartCreateInstance(__id, ((global::Java.Lang.Object)this).GetType(), __args);
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance(__id, this, __args);
            }
            finally
            {
                // Keeps the URL wrapper alive until construction has finished using its handle.
                GC.KeepAlive(url);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/constructor[@name='SmbFile' and count(parameter)=2 and parameter[1][@type='java.net.URL'] and parameter[2][@type='jcifs.smb.NtlmPasswordAuthentication']]"
        [Register(".ctor", "(Ljava/net/URL;Ljcifs/smb/NtlmPasswordAuthentication;)V", "")]
        public unsafe SmbFile(global::Java.Net.URL url, global::Jcifs.Smb.NtlmPasswordAuthentication auth) : base(IntPtr.Zero, JniHandleOwnership.DoNotRegister)
        {
            if (((global::Java.Lang.Object)this).Handle != IntPtr.Zero)
                return;
            const global::System.String __id = "(Ljava/net/URL;Ljcifs/smb/NtlmPasswordAuthentication;)V";
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                // Both object arguments are borrowed handles, and each is kept alive in finally.
                __args[0] = new JniArgumentValue((url == null) ? IntPtr.Zero : ((global::Java.Lang.Object)url).Handle);
                __args[1] = new JniArgumentValue(auth == null ? IntPtr.Zero : ((global::Java.Lang.Object)auth).Handle);
                var __r = _members.InstanceMethods.StartCreateInstance(__id, ((global::Java.Lang.Object)this).GetType(), __args);
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance(__id, this, __args);
            }
            finally
            {
                GC.KeepAlive(url);
                GC.KeepAlive(auth);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/constructor[@name='SmbFile' and count(parameter)=2 and parameter[1][@type='jcifs.smb.SmbFile'] and parameter[2][@type='java.lang.String']]"
        [Register(".ctor", "(Ljcifs/smb/SmbFile;Ljava/lang/String;)V", "")]
        public unsafe SmbFile(global::Jcifs.Smb.SmbFile context, string name) : base(IntPtr.Zero, JniHandleOwnership.DoNotRegister)
        {
            if (((global::Java.Lang.Object)this).Handle != IntPtr.Zero)
                return;
            // Only the name string gets a new local reference; the context SmbFile lends its own
            // handle.
            global::System.IntPtr local_name = JNIEnv.NewString(name);
            const global::System.String __id = "(Ljcifs/smb/SmbFile;Ljava/lang/String;)V";
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                // The context is another SmbFile, so its Java object is passed directly rather
                // than being rebuilt from a path string.
                __args[0] = new JniArgumentValue((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object)context).Handle);
                __args[1] = new JniArgumentValue(local_name);
                var __r = _members.InstanceMethods.StartCreateInstance(__id, ((global::Java.Lang.Object)this).GetType(), __args);
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance(__id, this, __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(local_name);
                // Keeps the context wrapper reachable until the Java constructor has used its
                // handle.
                GC.KeepAlive(context);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/constructor[@name='SmbFile' and count(parameter)=3 and parameter[1][@type='jcifs.smb.SmbFile'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='int']]"
        [Register(".ctor", "(Ljcifs/smb/SmbFile;Ljava/lang/String;I)V", "")]
        public unsafe SmbFile(global::Jcifs.Smb.SmbFile context, string name, int shareAccess) : base(IntPtr.Zero, JniHandleOwnership.DoNotRegister)
        {
            if (((global::Java.Lang.Object)this).Handle != IntPtr.Zero)
                return;
            global::System.IntPtr local_name = JNIEnv.NewString(name);
            const global::System.String __id = "(Ljcifs/smb/SmbFile;Ljava/lang/String;I)V";
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[3];
                __args[0] = new JniArgumentValue((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object)context).Handle);
                __args[1] = new JniArgumentValue(local_name);
                // shareAccess is sent as the third Java int argument, after the context handle and
                // the name string.
                __args[2] = new JniArgumentValue(shareAccess);
                var __r = _members.InstanceMethods.StartCreateInstance(__id, ((global::Java.Lang.Object)this).GetType(), __args);
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance(__id, this, __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(local_name);
                GC.KeepAlive(context);
            }
        }

        /// <summary>
        /// Caches the delegate once it is created, so the JNI method registered for getAttributes
        /// keeps a live target and is not rebuilt on later lookups.
        /// </summary>
        static Delegate cb_getAttributes;
        /// <summary>
        /// The name of this method appears as the third argument of the Register attribute; the
        /// runtime calls it when a managed subclass overrides Attributes, so that Java calls to
        /// getAttributes reach the override.
        /// </summary>
        static Delegate GetGetAttributesHandler()
        {
            // Lazy creation: the first call builds the delegate, and later calls return the cached
            // one.
            if (cb_getAttributes == null)
                cb_getAttributes = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_I)n_GetAttributes);
            return cb_getAttributes;
        }

        /// <summary>
        /// Called from Java: the marshal type _JniMarshal_PP_I means two pointer arguments
        /// (environment and this) and an int result. It looks up the managed peer and reads the
        /// virtual Attributes, so overrides are honoured.
        /// </summary>
        static int n_GetAttributes(IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer because the reference belongs to the Java caller; the lookup must not
            // take ownership of it or delete it.
            return global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).Attributes;
        }

        static Delegate cb_setAttributes_I;
        static Delegate GetSetAttributes_IHandler()
        {
            if (cb_setAttributes_I == null)
                cb_setAttributes_I = JNINativeWrapper.CreateDelegate((_JniMarshal_PPI_V)n_SetAttributes_I);
            return cb_setAttributes_I;
        }

        /// <summary>
        /// The int attrs from Java is assigned through the virtual setter, so a subclass override
        /// of the setter runs.
        /// </summary>
        static void n_SetAttributes_I(IntPtr jnienv, IntPtr native__this, int attrs)
        {
            global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).Attributes = attrs;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='getAttributes' and count(parameter)=0]"
        public unsafe virtual int Attributes
        {
            // Reads getAttributes with signature ()I; the result is an int on which bitwise tests
            // against the Attr* constants can be made.
            [Register("getAttributes", "()I", "GetGetAttributesHandler")]
            get
            {
                const global::System.String __id = "getAttributes.()I";
                return _members.InstanceMethods.InvokeVirtualInt32Method(__id, this, null);
            }
            // Sends the int as is, for example AttrReadonly | AttrHidden = 3; the setter performs
            // one Java call and keeps no managed copy.
            [Register("setAttributes", "(I)V", "GetSetAttributes_IHandler")]
            set
            {
                const global::System.String __id = "setAttributes.(I)V";
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(value);
                // InvokeVirtualVoidMethod checks the runtime type: for a plain SmbFile it
                // dispatches virtually, and for a managed subclass it calls SmbFile's
                // implementation directly, so base.Attributes from an override does not recurse.
                _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
            }
        }

        static Delegate cb_getCanonicalPath;
        static Delegate GetGetCanonicalPathHandler()
        {
            if (cb_getCanonicalPath == null)
                cb_getCanonicalPath = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetCanonicalPath);
            return cb_getCanonicalPath;
        }

        /// <summary>
        /// The managed string from CanonicalPath is copied into a new Java string whose local
        /// reference is returned to the Java caller.
        /// </summary>
        static IntPtr n_GetCanonicalPath(IntPtr jnienv, IntPtr native__this)
        {
            return JNIEnv.NewString(global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).CanonicalPath);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='getCanonicalPath' and count(parameter)=0]"
        public unsafe virtual string CanonicalPath
        {
            [Register("getCanonicalPath", "()Ljava/lang/String;", "GetGetCanonicalPathHandler")]
            get
            {
                const global::System.String __id = "getCanonicalPath.()Ljava/lang/String;";
                // The Java string result is converted to .NET and its local reference released in
                // one step by TransferLocalRef.
                return JNIEnv.GetString(_members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate cb_getDfsPath;
        static Delegate GetGetDfsPathHandler()
        {
            if (cb_getDfsPath == null)
                cb_getDfsPath = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetDfsPath);
            return cb_getDfsPath;
        }

        /// <summary>
        /// Like the other string callbacks, this converts the managed DfsPath value into a new Java
        /// string returned to the caller.
        /// </summary>
        static IntPtr n_GetDfsPath(IntPtr jnienv, IntPtr native__this)
        {
            return JNIEnv.NewString(global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).DfsPath);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='getDfsPath' and count(parameter)=0]"
        public unsafe virtual string DfsPath
        {
            [Register("getDfsPath", "()Ljava/lang/String;", "GetGetDfsPathHandler")]
            get
            {
                const global::System.String __id = "getDfsPath.()Ljava/lang/String;";
                // One JNI call per read; the value is not cached on the managed side, so every
                // access asks Java again.
                return JNIEnv.GetString(_members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate cb_getDiskFreeSpace;
        static Delegate GetGetDiskFreeSpaceHandler()
        {
            if (cb_getDiskFreeSpace == null)
                cb_getDiskFreeSpace = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_J)n_GetDiskFreeSpace);
            return cb_getDiskFreeSpace;
        }

        /// <summary>
        /// _JniMarshal_PP_J means a Java long result; DiskFreeSpace is read through the virtual
        /// property so overrides apply.
        /// </summary>
        static long n_GetDiskFreeSpace(IntPtr jnienv, IntPtr native__this)
        {
            return global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).DiskFreeSpace;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='getDiskFreeSpace' and count(parameter)=0]"
        public unsafe virtual long DiskFreeSpace
        {
            [Register("getDiskFreeSpace", "()J", "GetGetDiskFreeSpaceHandler")]
            get
            {
                const global::System.String __id = "getDiskFreeSpace.()J";
                // Returns the Java long unchanged as a 64-bit .NET long, with no unit conversion.
                return _members.InstanceMethods.InvokeVirtualInt64Method(__id, this, null);
            }
        }

        static Delegate cb_isDirectory;
        static Delegate GetIsDirectoryHandler()
        {
            if (cb_isDirectory == null)
                cb_isDirectory = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_Z)n_IsDirectory);
            return cb_isDirectory;
        }

        /// <summary>
        /// _JniMarshal_PP_Z marks a boolean result; Java's boolean maps to .NET bool.
        /// </summary>
        static bool n_IsDirectory(IntPtr jnienv, IntPtr native__this)
        {
            return global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).IsDirectory;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='isDirectory' and count(parameter)=0]"
        public unsafe virtual bool IsDirectory
        {
            [Register("isDirectory", "()Z", "GetIsDirectoryHandler")]
            get
            {
                const global::System.String __id = "isDirectory.()Z";
                // A fresh Java call each time; two reads may differ if Java's answer changes
                // between them.
                return _members.InstanceMethods.InvokeVirtualBooleanMethod(__id, this, null);
            }
        }

        static Delegate cb_isFile;
        static Delegate GetIsFileHandler()
        {
            if (cb_isFile == null)
                cb_isFile = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_Z)n_IsFile);
            return cb_isFile;
        }

        /// <summary>
        /// Dispatches Java's isFile to the managed IsFile, which is either an override or the
        /// Java-backed getter below.
        /// </summary>
        static bool n_IsFile(IntPtr jnienv, IntPtr native__this)
        {
            return global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).IsFile;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='isFile' and count(parameter)=0]"
        public unsafe virtual bool IsFile
        {
            [Register("isFile", "()Z", "GetIsFileHandler")]
            get
            {
                const global::System.String __id = "isFile.()Z";
                // Calls isFile with signature ()Z and returns its boolean result unchanged.
                return _members.InstanceMethods.InvokeVirtualBooleanMethod(__id, this, null);
            }
        }

        static Delegate cb_isHidden;
        static Delegate GetIsHiddenHandler()
        {
            if (cb_isHidden == null)
                cb_isHidden = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_Z)n_IsHidden);
            return cb_isHidden;
        }

        static bool n_IsHidden(IntPtr jnienv, IntPtr native__this)
        {
            // Routes a Java isHidden call into the virtual IsHidden property of the managed peer.
            return global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).IsHidden;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='isHidden' and count(parameter)=0]"
        public unsafe virtual bool IsHidden
        {
            [Register("isHidden", "()Z", "GetIsHiddenHandler")]
            get
            {
                const global::System.String __id = "isHidden.()Z";
                // Like IsDirectory and IsFile, this is a single boolean JNI call with no managed
                // caching.
                return _members.InstanceMethods.InvokeVirtualBooleanMethod(__id, this, null);
            }
        }

        static Delegate cb_getName;
        static Delegate GetGetNameHandler()
        {
            if (cb_getName == null)
                cb_getName = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetName);
            return cb_getName;
        }

        /// <summary>
        /// Converts the managed Name back into a Java string for Java callers of a managed
        /// override.
        /// </summary>
        static IntPtr n_GetName(IntPtr jnienv, IntPtr native__this)
        {
            return JNIEnv.NewString(global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).Name);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='getName' and count(parameter)=0]"
        public unsafe virtual string Name
        {
            [Register("getName", "()Ljava/lang/String;", "GetGetNameHandler")]
            get
            {
                const global::System.String __id = "getName.()Ljava/lang/String;";
                // A null Java string result comes back through GetString with TransferLocalRef as
                // the converted value, releasing the local reference.
                return JNIEnv.GetString(_members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate cb_getParent;
        static Delegate GetGetParentHandler()
        {
            if (cb_getParent == null)
                cb_getParent = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetParent);
            return cb_getParent;
        }

        /// <summary>
        /// Parent is a string here, not an SmbFile, so the callback returns a new Java string.
        /// </summary>
        static IntPtr n_GetParent(IntPtr jnienv, IntPtr native__this)
        {
            return JNIEnv.NewString(global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).Parent);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='getParent' and count(parameter)=0]"
        public unsafe virtual string Parent
        {
            [Register("getParent", "()Ljava/lang/String;", "GetGetParentHandler")]
            get
            {
                const global::System.String __id = "getParent.()Ljava/lang/String;";
                // Returns the parent as text; to work on it as a file, pass the string to one of
                // the string constructors.
                return JNIEnv.GetString(_members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate cb_getPath;
        static Delegate GetGetPathHandler()
        {
            if (cb_getPath == null)
                cb_getPath = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetPath);
            return cb_getPath;
        }

        /// <summary>
        /// Supplies the managed Path value to Java as a new local string reference.
        /// </summary>
        static IntPtr n_GetPath(IntPtr jnienv, IntPtr native__this)
        {
            return JNIEnv.NewString(global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).Path);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='getPath' and count(parameter)=0]"
        public unsafe virtual string Path
        {
            [Register("getPath", "()Ljava/lang/String;", "GetGetPathHandler")]
            get
            {
                const global::System.String __id = "getPath.()Ljava/lang/String;";
                // Invokes getPath with signature ()Ljava/lang/String; and converts the result.
                return JNIEnv.GetString(_members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate cb_getPrincipal;
        static Delegate GetGetPrincipalHandler()
        {
            if (cb_getPrincipal == null)
                cb_getPrincipal = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetPrincipal);
            return cb_getPrincipal;
        }

        /// <summary>
        /// ToLocalJniHandle turns the managed IPrincipal into a local reference that Java receives
        /// as the return value.
        /// </summary>
        static IntPtr n_GetPrincipal(IntPtr jnienv, IntPtr native__this)
        {
            return JNIEnv.ToLocalJniHandle(global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).Principal);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='getPrincipal' and count(parameter)=0]"
        public unsafe virtual global::Java.Security.IPrincipal Principal
        {
            [Register("getPrincipal", "()Ljava/security/Principal;", "GetGetPrincipalHandler")]
            get
            {
                const global::System.String __id = "getPrincipal.()Ljava/security/Principal;";
                // GetObject<IPrincipal> wraps the returned Java object through the interface
                // binding, so callers see only IPrincipal members.
                return global::Java.Lang.Object.GetObject<global::Java.Security.IPrincipal>(_members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate cb_getServer;
        static Delegate GetGetServerHandler()
        {
            if (cb_getServer == null)
                cb_getServer = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetServer);
            return cb_getServer;
        }

        static IntPtr n_GetServer(IntPtr jnienv, IntPtr native__this)
        {
            // Returns the managed Server string to Java as a new java.lang.String.
            return JNIEnv.NewString(global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).Server);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='getServer' and count(parameter)=0]"
        public unsafe virtual string Server
        {
            [Register("getServer", "()Ljava/lang/String;", "GetGetServerHandler")]
            get
            {
                const global::System.String __id = "getServer.()Ljava/lang/String;";
                // Each read makes a JNI call and converts the returned Java string.
                return JNIEnv.GetString(_members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate cb_getShare;
        static Delegate GetGetShareHandler()
        {
            if (cb_getShare == null)
                cb_getShare = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetShare);
            return cb_getShare;
        }

        static IntPtr n_GetShare(IntPtr jnienv, IntPtr native__this)
        {
            // Returns the managed Share value to a Java caller as a new Java string.
            return JNIEnv.NewString(global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).Share);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='getShare' and count(parameter)=0]"
        public unsafe virtual string Share
        {
            [Register("getShare", "()Ljava/lang/String;", "GetGetShareHandler")]
            get
            {
                const global::System.String __id = "getShare.()Ljava/lang/String;";
                // Converts the Java result with TransferLocalRef, leaving no local reference
                // behind.
                return JNIEnv.GetString(_members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate cb_getType;
        static Delegate GetGetTypeHandler()
        {
            if (cb_getType == null)
                cb_getType = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_I)n_GetType);
            return cb_getType;
        }

        /// <summary>
        /// Managed code calling GetType() on an SmbFile still gets System.Type; this callback uses
        /// the Type property, which maps to Java getType.
        /// </summary>
        static int n_GetType(IntPtr jnienv, IntPtr native__this)
        {
            // Returns the int from the virtual Type property, one of the values comparable to the
            // Type* constants.
            return global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).Type;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='getType' and count(parameter)=0]"
        public unsafe virtual int Type
        {
            [Register("getType", "()I", "GetGetTypeHandler")]
            get
            {
                const global::System.String __id = "getType.()I";
                // The result is a plain int; equality tests against the Type* constants work
                // because each is a single bit.
                return _members.InstanceMethods.InvokeVirtualInt32Method(__id, this, null);
            }
        }

        static Delegate cb_getUncPath;
        static Delegate GetGetUncPathHandler()
        {
            if (cb_getUncPath == null)
                cb_getUncPath = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetUncPath);
            return cb_getUncPath;
        }

        static IntPtr n_GetUncPath(IntPtr jnienv, IntPtr native__this)
        {
            // Returns the managed UncPath as a new Java string to the Java caller.
            return JNIEnv.NewString(global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).UncPath);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='getUncPath' and count(parameter)=0]"
        public unsafe virtual string UncPath
        {
            [Register("getUncPath", "()Ljava/lang/String;", "GetGetUncPathHandler")]
            get
            {
                const global::System.String __id = "getUncPath.()Ljava/lang/String;";
                // Invokes getUncPath and converts the Java string result, releasing its local
                // reference.
                return JNIEnv.GetString(_members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate cb_canRead;
        static Delegate GetCanReadHandler()
        {
            if (cb_canRead == null)
                cb_canRead = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_Z)n_CanRead);
            return cb_canRead;
        }

        /// <summary>
        /// canRead is a Java method, not a getter, so the binding exposes it as the method
        /// CanRead() instead of a property.
        /// </summary>
        static bool n_CanRead(IntPtr jnienv, IntPtr native__this)
        {
            return global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).CanRead();
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='canRead' and count(parameter)=0]"
        [Register("canRead", "()Z", "GetCanReadHandler")]
        public unsafe virtual bool CanRead()
        {
            const global::System.String __id = "canRead.()Z";
            // Passes no arguments (null array) because the Java signature ()Z takes none.
            return _members.InstanceMethods.InvokeVirtualBooleanMethod(__id, this, null);
        }

        static Delegate cb_canWrite;
        static Delegate GetCanWriteHandler()
        {
            if (cb_canWrite == null)
                cb_canWrite = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_Z)n_CanWrite);
            return cb_canWrite;
        }

        static bool n_CanWrite(IntPtr jnienv, IntPtr native__this)
        {
            // Invokes the managed CanWrite so a subclass override answers Java callers.
            return global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).CanWrite();
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='canWrite' and count(parameter)=0]"
        [Register("canWrite", "()Z", "GetCanWriteHandler")]
        public unsafe virtual bool CanWrite()
        {
            const global::System.String __id = "canWrite.()Z";
            // A boolean JNI call; a Java exception thrown here surfaces as a managed Java
            // exception to the caller.
            return _members.InstanceMethods.InvokeVirtualBooleanMethod(__id, this, null);
        }

        static Delegate cb_connect;
        static Delegate GetConnectHandler()
        {
            if (cb_connect == null)
                cb_connect = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V)n_Connect);
            return cb_connect;
        }

        /// <summary>
        /// Overrides URLConnection.connect, so Java code holding the object as a URLConnection also
        /// reaches the managed override through this callback.
        /// </summary>
        static void n_Connect(IntPtr jnienv, IntPtr native__this)
        {
            global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).Connect();
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='connect' and count(parameter)=0]"
        [Register("connect", "()V", "GetConnectHandler")]
        public unsafe override void Connect()
        {
            const global::System.String __id = "connect.()V";
            // Because Connect overrides the base method, callers using the object as a
            // URLConnection get SmbFile's connect.
            _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, null);
        }

        static Delegate cb_copyTo_Ljcifs_smb_SmbFile_;
        static Delegate GetCopyTo_Ljcifs_smb_SmbFile_Handler()
        {
            if (cb_copyTo_Ljcifs_smb_SmbFile_ == null)
                cb_copyTo_Ljcifs_smb_SmbFile_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V)n_CopyTo_Ljcifs_smb_SmbFile_);
            return cb_copyTo_Ljcifs_smb_SmbFile_;
        }

        static void n_CopyTo_Ljcifs_smb_SmbFile_(IntPtr jnienv, IntPtr native__this, IntPtr native_dest)
        {
            // The receiver and the argument are looked up separately; dest is resolved without
            // taking ownership of Java's reference.
            global::Jcifs.Smb.SmbFile __this = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Jcifs.Smb.SmbFile dest = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(native_dest, JniHandleOwnership.DoNotTransfer);
            // Calls the virtual CopyTo so a managed override handles copies started from Java.
            __this.CopyTo(dest);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='copyTo' and count(parameter)=1 and parameter[1][@type='jcifs.smb.SmbFile']]"
        [Register("copyTo", "(Ljcifs/smb/SmbFile;)V", "GetCopyTo_Ljcifs_smb_SmbFile_Handler")]
        public unsafe virtual void CopyTo(global::Jcifs.Smb.SmbFile dest)
        {
            const global::System.String __id = "copyTo.(Ljcifs/smb/SmbFile;)V";
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // A null dest is passed as a Java null reference; otherwise the wrapper's handle
                // is borrowed for the call.
                __args[0] = new JniArgumentValue((dest == null) ? IntPtr.Zero : ((global::Java.Lang.Object)dest).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
            }
            finally
            {
                // Keeps dest alive until Java has finished with its handle, which matters for long
                // copies.
                GC.KeepAlive(dest);
            }
        }

        static Delegate cb_createNewFile;
        static Delegate GetCreateNewFileHandler()
        {
            if (cb_createNewFile == null)
                cb_createNewFile = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V)n_CreateNewFile);
            return cb_createNewFile;
        }

        static void n_CreateNewFile(IntPtr jnienv, IntPtr native__this)
        {
            // Forwards Java's createNewFile to the managed virtual method.
            global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).CreateNewFile();
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='createNewFile' and count(parameter)=0]"
        [Register("createNewFile", "()V", "GetCreateNewFileHandler")]
        public unsafe virtual void CreateNewFile()
        {
            const global::System.String __id = "createNewFile.()V";
            // A void call with no arguments; failures surface only as exceptions, since no result
            // is returned.
            _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, null);
        }

        static Delegate cb_createTime;
        static Delegate GetCreateTimeHandler()
        {
            if (cb_createTime == null)
                cb_createTime = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_J)n_CreateTime);
            return cb_createTime;
        }

        static long n_CreateTime(IntPtr jnienv, IntPtr native__this)
        {
            // CreateTime is a method because Java's createTime is not a get-prefixed getter.
            return global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).CreateTime();
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='createTime' and count(parameter)=0]"
        [Register("createTime", "()J", "GetCreateTimeHandler")]
        public unsafe virtual long CreateTime()
        {
            const global::System.String __id = "createTime.()J";
            // Returns the Java long unchanged; the binding applies no epoch or unit conversion.
            return _members.InstanceMethods.InvokeVirtualInt64Method(__id, this, null);
        }

        static Delegate cb_delete;
        static Delegate GetDeleteHandler()
        {
            if (cb_delete == null)
                cb_delete = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V)n_Delete);
            return cb_delete;
        }

        static void n_Delete(IntPtr jnienv, IntPtr native__this)
        {
            // Routes Java's delete into the managed virtual Delete.
            global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).Delete();
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='delete' and count(parameter)=0]"
        [Register("delete", "()V", "GetDeleteHandler")]
        public unsafe virtual void Delete()
        {
            const global::System.String __id = "delete.()V";
            // InvokeVirtualVoidMethod picks virtual or non-virtual dispatch from the runtime type,
            // so an override that calls base.Delete() reaches Java's delete.
            _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, null);
        }

        static Delegate cb_exists;
        static Delegate GetExistsHandler()
        {
            if (cb_exists == null)
                cb_exists = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_Z)n_Exists);
            return cb_exists;
        }

        static bool n_Exists(IntPtr jnienv, IntPtr native__this)
        {
            // Invokes the managed virtual Exists and returns its bool to Java.
            return global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).Exists();
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='exists' and count(parameter)=0]"
        [Register("exists", "()Z", "GetExistsHandler")]
        public unsafe virtual bool Exists()
        {
            const global::System.String __id = "exists.()Z";
            // Calls exists with signature ()Z; each call is a new request to the Java side.
            return _members.InstanceMethods.InvokeVirtualBooleanMethod(__id, this, null);
        }

        static Delegate cb_getSecurity;
        static Delegate GetGetSecurityHandler()
        {
            if (cb_getSecurity == null)
                cb_getSecurity = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetSecurity);
            return cb_getSecurity;
        }

        /// <summary>
        /// JNIEnv.NewArray turns the managed ACE[] into a new Java array returned to the caller.
        /// </summary>
        static IntPtr n_GetSecurity(IntPtr jnienv, IntPtr native__this)
        {
            return JNIEnv.NewArray(global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).GetSecurity());
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='getSecurity' and count(parameter)=0]"
        [Register("getSecurity", "()[Ljcifs/smb/ACE;", "GetGetSecurityHandler")]
        public unsafe virtual global::Jcifs.Smb.ACE[] GetSecurity()
        {
            const global::System.String __id = "getSecurity.()[Ljcifs/smb/ACE;";
            // GetArray builds a managed ACE[] with a wrapper for each element and releases the
            // local reference to the Java array.
            return (global::Jcifs.Smb.ACE[])JNIEnv.GetArray(_members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null).Handle, JniHandleOwnership.TransferLocalRef, typeof(global::Jcifs.Smb.ACE));
        }

        static Delegate cb_getSecurity_Z;
        static Delegate GetGetSecurity_ZHandler()
        {
            if (cb_getSecurity_Z == null)
                cb_getSecurity_Z = JNINativeWrapper.CreateDelegate((_JniMarshal_PPZ_L)n_GetSecurity_Z);
            return cb_getSecurity_Z;
        }

        /// <summary>
        /// resolveSids arrives as a Java boolean and is passed to the one-argument overload.
        /// </summary>
        static IntPtr n_GetSecurity_Z(IntPtr jnienv, IntPtr native__this, bool resolveSids)
        {
            return JNIEnv.NewArray(global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).GetSecurity(resolveSids));
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='getSecurity' and count(parameter)=1 and parameter[1][@type='boolean']]"
        [Register("getSecurity", "(Z)[Ljcifs/smb/ACE;", "GetGetSecurity_ZHandler")]
        public unsafe virtual global::Jcifs.Smb.ACE[] GetSecurity(bool resolveSids)
        {
            const global::System.String __id = "getSecurity.(Z)[Ljcifs/smb/ACE;";
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue(resolveSids);
            // The bool is packed into the single argument slot; the signature (Z) selects this
            // overload over the parameterless one.
            return (global::Jcifs.Smb.ACE[])JNIEnv.GetArray(_members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef, typeof(global::Jcifs.Smb.ACE));
        }

        static Delegate cb_getShareSecurity_Z;
        static Delegate GetGetShareSecurity_ZHandler()
        {
            if (cb_getShareSecurity_Z == null)
                cb_getShareSecurity_Z = JNINativeWrapper.CreateDelegate((_JniMarshal_PPZ_L)n_GetShareSecurity_Z);
            return cb_getShareSecurity_Z;
        }

        static IntPtr n_GetShareSecurity_Z(IntPtr jnienv, IntPtr native__this, bool resolveSids)
        {
            // Converts the managed ACE[] of the override to a Java array for the caller.
            return JNIEnv.NewArray(global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).GetShareSecurity(resolveSids));
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='getShareSecurity' and count(parameter)=1 and parameter[1][@type='boolean']]"
        [Register("getShareSecurity", "(Z)[Ljcifs/smb/ACE;", "GetGetShareSecurity_ZHandler")]
        public unsafe virtual global::Jcifs.Smb.ACE[] GetShareSecurity(bool resolveSids)
        {
            const global::System.String __id = "getShareSecurity.(Z)[Ljcifs/smb/ACE;";
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue(resolveSids);
            // Same conversion as GetSecurity(bool), but it calls getShareSecurity.
            return (global::Jcifs.Smb.ACE[])JNIEnv.GetArray(_members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef, typeof(global::Jcifs.Smb.ACE));
        }

        static Delegate cb_lastModified;
        static Delegate GetInvokeLastModifiedHandler()
        {
            if (cb_lastModified == null)
                cb_lastModified = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_J)n_InvokeLastModified);
            return cb_lastModified;
        }

        static long n_InvokeLastModified(IntPtr jnienv, IntPtr native__this)
        {
            // The handler and callback names follow the managed name InvokeLastModified, while the
            // Java method remains lastModified.
            return global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).InvokeLastModified();
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='lastModified' and count(parameter)=0]"
        [Register("lastModified", "()J", "GetInvokeLastModifiedHandler")]
        public unsafe virtual long InvokeLastModified()
        {
            const global::System.String __id = "lastModified.()J";
            // Returns Java's long unchanged.
            return _members.InstanceMethods.InvokeVirtualInt64Method(__id, this, null);
        }

        static Delegate cb_length;
        static Delegate GetLengthHandler()
        {
            if (cb_length == null)
                cb_length = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_J)n_Length);
            return cb_length;
        }

        static long n_Length(IntPtr jnienv, IntPtr native__this)
        {
            // Length is a method, not a property, because Java's length() has no get prefix.
            return global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).Length();
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='length' and count(parameter)=0]"
        [Register("length", "()J", "GetLengthHandler")]
        public unsafe virtual long Length()
        {
            const global::System.String __id = "length.()J";
            // A 64-bit result, so values above 2147483647 are returned intact.
            return _members.InstanceMethods.InvokeVirtualInt64Method(__id, this, null);
        }

        static Delegate cb_list;
        static Delegate GetListHandler()
        {
            if (cb_list == null)
                cb_list = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_List);
            return cb_list;
        }

        static IntPtr n_List(IntPtr jnienv, IntPtr native__this)
        {
            // NewArray builds a Java String[] from the managed string[] returned by the override.
            return JNIEnv.NewArray(global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).List());
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='list' and count(parameter)=0]"
        [Register("list", "()[Ljava/lang/String;", "GetListHandler")]
        public unsafe virtual string[] List()
        {
            const global::System.String __id = "list.()[Ljava/lang/String;";
            // Converts the Java String[] into a managed string[] and releases the array's local
            // reference.
            return (string[])JNIEnv.GetArray(_members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null).Handle, JniHandleOwnership.TransferLocalRef, typeof(string));
        }

        static Delegate cb_list_Ljcifs_smb_SmbFilenameFilter_;
        static Delegate GetList_Ljcifs_smb_SmbFilenameFilter_Handler()
        {
            if (cb_list_Ljcifs_smb_SmbFilenameFilter_ == null)
                cb_list_Ljcifs_smb_SmbFilenameFilter_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_L)n_List_Ljcifs_smb_SmbFilenameFilter_);
            return cb_list_Ljcifs_smb_SmbFilenameFilter_;
        }

        static IntPtr n_List_Ljcifs_smb_SmbFilenameFilter_(IntPtr jnienv, IntPtr native__this, IntPtr native_filter)
        {
            // Both the receiver and the filter are looked up without taking ownership of Java's
            // references.
            global::Jcifs.Smb.SmbFile __this = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The filter comes in as the Java interface type and is wrapped as ISmbFilenameFilter
            // before the managed call.
            global::Jcifs.Smb.ISmbFilenameFilter filter = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.ISmbFilenameFilter>(native_filter, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewArray(__this.List(filter));
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='list' and count(parameter)=1 and parameter[1][@type='jcifs.smb.SmbFilenameFilter']]"
        [Register("list", "(Ljcifs/smb/SmbFilenameFilter;)[Ljava/lang/String;", "GetList_Ljcifs_smb_SmbFilenameFilter_Handler")]
        public unsafe virtual string[] List(global::Jcifs.Smb.ISmbFilenameFilter filter)
        {
            const global::System.String __id = "list.(Ljcifs/smb/SmbFilenameFilter;)[Ljava/lang/String;";
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // The cast to Java.Lang.Object reads the handle from the filter, so a managed
                // filter must be a Java-backed object; null becomes a Java null.
                __args[0] = new JniArgumentValue((filter == null) ? IntPtr.Zero : ((global::Java.Lang.Object) filter).Handle);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __args);
                // The result is taken over (TransferLocalRef) and converted to string[].
                return (string[]) JNIEnv.GetArray(__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof(string));
            }
            finally
            {
                // Keeps the filter alive while Java may still call back into it during listing.
                GC.KeepAlive(filter);
            }
        }

        static Delegate cb_listFiles;
        static Delegate GetListFilesHandler()
        {
            if (cb_listFiles == null)
                cb_listFiles = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_ListFiles);
            return cb_listFiles;
        }

        static IntPtr n_ListFiles(IntPtr jnienv, IntPtr native__this)
        {
            // Converts the managed SmbFile[] into a Java array of the underlying Java objects.
            return JNIEnv.NewArray(global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).ListFiles());
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='listFiles' and count(parameter)=0]"
        [Register("listFiles", "()[Ljcifs/smb/SmbFile;", "GetListFilesHandler")]
        public unsafe virtual global::Jcifs.Smb.SmbFile[] ListFiles()
        {
            const global::System.String __id = "listFiles.()[Ljcifs/smb/SmbFile;";
            // Each element of the Java array becomes an SmbFile wrapper in the managed result.
            return (global::Jcifs.Smb.SmbFile[])JNIEnv.GetArray(_members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null).Handle, JniHandleOwnership.TransferLocalRef, typeof(global::Jcifs.Smb.SmbFile));
        }

        static Delegate cb_listFiles_Ljava_lang_String_;
        static Delegate GetListFiles_Ljava_lang_String_Handler()
        {
            if (cb_listFiles_Ljava_lang_String_ == null)
                cb_listFiles_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_L)n_ListFiles_Ljava_lang_String_);
            return cb_listFiles_Ljava_lang_String_;
        }

        static IntPtr n_ListFiles_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_wildcard)
        {
            global::Jcifs.Smb.SmbFile __this = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The wildcard is converted with DoNotTransfer because the caller owns the Java
            // string.
            string wildcard = JNIEnv.GetString(native_wildcard, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewArray(__this.ListFiles(wildcard));
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='listFiles' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [Register("listFiles", "(Ljava/lang/String;)[Ljcifs/smb/SmbFile;", "GetListFiles_Ljava_lang_String_Handler")]
        public unsafe virtual global::Jcifs.Smb.SmbFile[] ListFiles(string wildcard)
        {
            const global::System.String __id = "listFiles.(Ljava/lang/String;)[Ljcifs/smb/SmbFile;";
            // The wildcard is created before the try, and its local reference is freed in finally
            // even if the Java call throws.
            IntPtr native_wildcard = JNIEnv.NewString(wildcard);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(native_wildcard);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __args);
                // Returns managed SmbFile wrappers built from the Java array.
                return (global::Jcifs.Smb.SmbFile[]) JNIEnv.GetArray(__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof(global::Jcifs.Smb.SmbFile));
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_wildcard);
            }
        }

        static Delegate cb_listFiles_Ljcifs_smb_SmbFileFilter_;
        static Delegate GetListFiles_Ljcifs_smb_SmbFileFilter_Handler()
        {
            if (cb_listFiles_Ljcifs_smb_SmbFileFilter_ == null)
                cb_listFiles_Ljcifs_smb_SmbFileFilter_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_L)n_ListFiles_Ljcifs_smb_SmbFileFilter_);
            return cb_listFiles_Ljcifs_smb_SmbFileFilter_;
        }

        static IntPtr n_ListFiles_Ljcifs_smb_SmbFileFilter_(IntPtr jnienv, IntPtr native__this, IntPtr native_filter)
        {
            global::Jcifs.Smb.SmbFile __this = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Wraps the Java filter as ISmbFileFilter; a different interface from the
            // ISmbFilenameFilter overload below.
            global::Jcifs.Smb.ISmbFileFilter filter = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.ISmbFileFilter>(native_filter, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewArray(__this.ListFiles(filter));
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='listFiles' and count(parameter)=1 and parameter[1][@type='jcifs.smb.SmbFileFilter']]"
        [Register("listFiles", "(Ljcifs/smb/SmbFileFilter;)[Ljcifs/smb/SmbFile;", "GetListFiles_Ljcifs_smb_SmbFileFilter_Handler")]
        public unsafe virtual global::Jcifs.Smb.SmbFile[] ListFiles(global::Jcifs.Smb.ISmbFileFilter filter)
        {
            // Two overloads take one interface argument each, so a bare null argument is ambiguous
            // in C#; pass a typed null to choose one.
            const global::System.String __id = "listFiles.(Ljcifs/smb/SmbFileFilter;)[Ljcifs/smb/SmbFile;";
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue((filter == null) ? IntPtr.Zero : ((global::Java.Lang.Object) filter).Handle);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __args);
                return (global::Jcifs.Smb.SmbFile[]) JNIEnv.GetArray(__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof(global::Jcifs.Smb.SmbFile));
            }
            finally
            {
                // Keeps the filter wrapper reachable for the whole listing, during which Java may
                // invoke it.
                GC.KeepAlive(filter);
            }
        }

        static Delegate cb_listFiles_Ljcifs_smb_SmbFilenameFilter_;
        static Delegate GetListFiles_Ljcifs_smb_SmbFilenameFilter_Handler()
        {
            if (cb_listFiles_Ljcifs_smb_SmbFilenameFilter_ == null)
                cb_listFiles_Ljcifs_smb_SmbFilenameFilter_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_L)n_ListFiles_Ljcifs_smb_SmbFilenameFilter_);
            return cb_listFiles_Ljcifs_smb_SmbFilenameFilter_;
        }

        static IntPtr n_ListFiles_Ljcifs_smb_SmbFilenameFilter_(IntPtr jnienv, IntPtr native__this, IntPtr native_filter)
        {
            global::Jcifs.Smb.SmbFile __this = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The filename filter is wrapped through its own interface binding before the managed
            // overload is called.
            global::Jcifs.Smb.ISmbFilenameFilter filter = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.ISmbFilenameFilter>(native_filter, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewArray(__this.ListFiles(filter));
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='listFiles' and count(parameter)=1 and parameter[1][@type='jcifs.smb.SmbFilenameFilter']]"
        [Register("listFiles", "(Ljcifs/smb/SmbFilenameFilter;)[Ljcifs/smb/SmbFile;", "GetListFiles_Ljcifs_smb_SmbFilenameFilter_Handler")]
        public unsafe virtual global::Jcifs.Smb.SmbFile[] ListFiles(global::Jcifs.Smb.ISmbFilenameFilter filter)
        {
            // Returns SmbFile objects, where List(ISmbFilenameFilter) returns only names; both
            // take the same filter type.
            const global::System.String __id = "listFiles.(Ljcifs/smb/SmbFilenameFilter;)[Ljcifs/smb/SmbFile;";
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue((filter == null) ? IntPtr.Zero : ((global::Java.Lang.Object) filter).Handle);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __args);
                return (global::Jcifs.Smb.SmbFile[]) JNIEnv.GetArray(__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof(global::Jcifs.Smb.SmbFile));
            }
            finally
            {
                // As with the other filter overloads, keeps the filter wrapper alive until the
                // call returns.
                GC.KeepAlive(filter);
            }
        }

        static Delegate cb_mkdir;
        static Delegate GetMkdirHandler()
        {
            if (cb_mkdir == null)
                cb_mkdir = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V)n_Mkdir);
            return cb_mkdir;
        }

        static void n_Mkdir(IntPtr jnienv, IntPtr native__this)
        {
            // Forwards Java's mkdir to the managed virtual Mkdir.
            global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).Mkdir();
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='mkdir' and count(parameter)=0]"
        [Register("mkdir", "()V", "GetMkdirHandler")]
        public unsafe virtual void Mkdir()
        {
            const global::System.String __id = "mkdir.()V";
            // Void with no arguments; failures surface only as exceptions.
            _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, null);
        }

        static Delegate cb_mkdirs;
        static Delegate GetMkdirsHandler()
        {
            if (cb_mkdirs == null)
                cb_mkdirs = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V)n_Mkdirs);
            return cb_mkdirs;
        }

        static void n_Mkdirs(IntPtr jnienv, IntPtr native__this)
        {
            // Forwards Java's mkdirs to the managed virtual Mkdirs.
            global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).Mkdirs();
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='mkdirs' and count(parameter)=0]"
        [Register("mkdirs", "()V", "GetMkdirsHandler")]
        public unsafe virtual void Mkdirs()
        {
            const global::System.String __id = "mkdirs.()V";
            // Same calling pattern as Mkdir, with the Java method name mkdirs.
            _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, null);
        }

        static Delegate cb_pathNamesPossiblyEqual_Ljava_lang_String_Ljava_lang_String_;
        static Delegate GetPathNamesPossiblyEqual_Ljava_lang_String_Ljava_lang_String_Handler()
        {
            if (cb_pathNamesPossiblyEqual_Ljava_lang_String_Ljava_lang_String_ == null)
                cb_pathNamesPossiblyEqual_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPLL_Z)n_PathNamesPossiblyEqual_Ljava_lang_String_Ljava_lang_String_);
            return cb_pathNamesPossiblyEqual_Ljava_lang_String_Ljava_lang_String_;
        }

        static bool n_PathNamesPossiblyEqual_Ljava_lang_String_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_path1, IntPtr native_path2)
        {
            global::Jcifs.Smb.SmbFile __this = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Both paths are converted with DoNotTransfer, since the Java caller keeps ownership
            // of its strings.
            string path1 = JNIEnv.GetString(native_path1, JniHandleOwnership.DoNotTransfer);
            string path2 = JNIEnv.GetString(native_path2, JniHandleOwnership.DoNotTransfer);
            // Calls the protected virtual method, so a subclass may replace the comparison.
            return __this.PathNamesPossiblyEqual(path1, path2);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='pathNamesPossiblyEqual' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
        [Register("pathNamesPossiblyEqual", "(Ljava/lang/String;Ljava/lang/String;)Z", "GetPathNamesPossiblyEqual_Ljava_lang_String_Ljava_lang_String_Handler")]
        protected virtual unsafe bool PathNamesPossiblyEqual(string path1, string path2)
        {
            const global::System.String __id = "pathNamesPossiblyEqual.(Ljava/lang/String;Ljava/lang/String;)Z";
            // Both strings are created before the try; each local reference is freed in finally.
            IntPtr native_path1 = JNIEnv.NewString(path1);
            IntPtr native_path2 = JNIEnv.NewString(path2);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                __args[0] = new JniArgumentValue(native_path1);
                __args[1] = new JniArgumentValue(native_path2);
                // Returns Java's boolean unchanged.
                return _members.InstanceMethods.InvokeVirtualBooleanMethod(__id, this, __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_path1);
                JNIEnv.DeleteLocalRef(native_path2);
            }
        }

        static Delegate cb_print_Ljava_io_InputStream_Ljava_lang_String_;
        static Delegate GetPrint_Ljava_io_InputStream_Ljava_lang_String_Handler()
        {
            if (cb_print_Ljava_io_InputStream_Ljava_lang_String_ == null)
                cb_print_Ljava_io_InputStream_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPLL_I)n_Print_Ljava_io_InputStream_Ljava_lang_String_);
            return cb_print_Ljava_io_InputStream_Ljava_lang_String_;
        }

        static int n_Print_Ljava_io_InputStream_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_input_stream, IntPtr native_printJobName)
        {
            global::Jcifs.Smb.SmbFile __this = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // InputStreamInvoker wraps the Java InputStream as a .NET Stream, so a managed
            // override reads it with Stream methods.
            global::System.IO.Stream input_stream = global::Android.Runtime.InputStreamInvoker.FromJniHandle(native_input_stream, JniHandleOwnership.DoNotTransfer);
            string printJobName = JNIEnv.GetString(native_printJobName, JniHandleOwnership.DoNotTransfer);
            // The int from the managed Print is returned to Java unchanged.
            return __this.Print(input_stream, printJobName);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='print' and count(parameter)=2 and parameter[1][@type='java.io.InputStream'] and parameter[2][@type='java.lang.String']]"
        [Register("print", "(Ljava/io/InputStream;Ljava/lang/String;)I", "GetPrint_Ljava_io_InputStream_Ljava_lang_String_Handler")]
        public unsafe virtual int Print(global::System.IO.Stream input_stream, string printJobName)
        {
            const global::System.String __id = "print.(Ljava/io/InputStream;Ljava/lang/String;)I";
            // InputStreamAdapter presents the .NET stream to Java as a java.io.InputStream and
            // returns a local reference to that adapter.
            IntPtr native_input_stream = global::Android.Runtime.InputStreamAdapter.ToLocalJniHandle(input_stream);
            IntPtr native_printJobName = JNIEnv.NewString(printJobName);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                __args[0] = new JniArgumentValue(native_input_stream);
                __args[1] = new JniArgumentValue(native_printJobName);
                // Java reads from the adapter during this call, so the stream must stay open until
                // the call returns.
                return _members.InstanceMethods.InvokeVirtualInt32Method(__id, this, __args);
            }
            finally
            {
                // Frees the adapter's local reference; the .NET stream itself is not closed here.
                JNIEnv.DeleteLocalRef(native_input_stream);
                JNIEnv.DeleteLocalRef(native_printJobName);
                // Keeps the managed stream reachable while the Java call may still be reading
                // through the adapter.
                GC.KeepAlive(input_stream);
            }
        }

        static Delegate cb_renameTo_Ljcifs_smb_SmbFile_;
        static Delegate GetRenameTo_Ljcifs_smb_SmbFile_Handler()
        {
            if (cb_renameTo_Ljcifs_smb_SmbFile_ == null)
                cb_renameTo_Ljcifs_smb_SmbFile_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V)n_RenameTo_Ljcifs_smb_SmbFile_);
            return cb_renameTo_Ljcifs_smb_SmbFile_;
        }

        static void n_RenameTo_Ljcifs_smb_SmbFile_(IntPtr jnienv, IntPtr native__this, IntPtr native_dest)
        {
            global::Jcifs.Smb.SmbFile __this = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The destination is looked up without owning the caller's reference.
            global::Jcifs.Smb.SmbFile dest = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(native_dest, JniHandleOwnership.DoNotTransfer);
            // Calls the managed virtual RenameTo so overrides apply to Java-initiated renames.
            __this.RenameTo(dest);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='renameTo' and count(parameter)=1 and parameter[1][@type='jcifs.smb.SmbFile']]"
        [Register("renameTo", "(Ljcifs/smb/SmbFile;)V", "GetRenameTo_Ljcifs_smb_SmbFile_Handler")]
        public unsafe virtual void RenameTo(global::Jcifs.Smb.SmbFile dest)
        {
            const global::System.String __id = "renameTo.(Ljcifs/smb/SmbFile;)V";
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // A null dest becomes a Java null; a non-null one lends its handle.
                __args[0] = new JniArgumentValue((dest == null) ? IntPtr.Zero : ((global::Java.Lang.Object)dest).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
            }
            finally
            {
                // Keeps dest alive until the Java call has finished with its handle.
                GC.KeepAlive(dest);
            }
        }

        static Delegate cb_setCreateTime_J;
        static Delegate GetSetCreateTime_JHandler()
        {
            if (cb_setCreateTime_J == null)
                cb_setCreateTime_J = JNINativeWrapper.CreateDelegate((_JniMarshal_PPJ_V)n_SetCreateTime_J);
            return cb_setCreateTime_J;
        }

        static void n_SetCreateTime_J(IntPtr jnienv, IntPtr native__this, long time)
        {
            // The Java long time passes unchanged to the managed SetCreateTime.
            global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).SetCreateTime(time);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='setCreateTime' and count(parameter)=1 and parameter[1][@type='long']]"
        [Register("setCreateTime", "(J)V", "GetSetCreateTime_JHandler")]
        public unsafe virtual void SetCreateTime(long time)
        {
            const global::System.String __id = "setCreateTime.(J)V";
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            // The long is packed into one argument slot matching the signature (J)V.
            __args[0] = new JniArgumentValue(time);
            _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
        }

        static Delegate cb_setLastModified_J;
        static Delegate GetSetLastModified_JHandler()
        {
            if (cb_setLastModified_J == null)
                cb_setLastModified_J = JNINativeWrapper.CreateDelegate((_JniMarshal_PPJ_V)n_SetLastModified_J);
            return cb_setLastModified_J;
        }

        static void n_SetLastModified_J(IntPtr jnienv, IntPtr native__this, long time)
        {
            // Forwards the Java long to the managed SetLastModified.
            global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).SetLastModified(time);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='setLastModified' and count(parameter)=1 and parameter[1][@type='long']]"
        [Register("setLastModified", "(J)V", "GetSetLastModified_JHandler")]
        public unsafe virtual void SetLastModified(long time)
        {
            const global::System.String __id = "setLastModified.(J)V";
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            // Sends the long as is; the value is not converted in either direction.
            __args[0] = new JniArgumentValue(time);
            _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
        }

        static Delegate cb_setReadOnly;
        static Delegate GetSetReadOnlyHandler()
        {
            if (cb_setReadOnly == null)
                cb_setReadOnly = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V)n_SetReadOnly);
            return cb_setReadOnly;
        }

        static void n_SetReadOnly(IntPtr jnienv, IntPtr native__this)
        {
            // Forwards Java's setReadOnly to the managed virtual method.
            global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).SetReadOnly();
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='setReadOnly' and count(parameter)=0]"
        [Register("setReadOnly", "()V", "GetSetReadOnlyHandler")]
        public unsafe virtual void SetReadOnly()
        {
            const global::System.String __id = "setReadOnly.()V";
            // Takes no argument; Java itself determines the new state of the file.
            _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, null);
        }

        static Delegate cb_setReadWrite;
        static Delegate GetSetReadWriteHandler()
        {
            if (cb_setReadWrite == null)
                cb_setReadWrite = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V)n_SetReadWrite);
            return cb_setReadWrite;
        }

        static void n_SetReadWrite(IntPtr jnienv, IntPtr native__this)
        {
            // Forwards Java's setReadWrite to the managed virtual method.
            global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).SetReadWrite();
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='setReadWrite' and count(parameter)=0]"
        [Register("setReadWrite", "()V", "GetSetReadWriteHandler")]
        public unsafe virtual void SetReadWrite()
        {
            const global::System.String __id = "setReadWrite.()V";
            // Same void pattern as SetReadOnly, with the Java method setReadWrite.
            _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, null);
        }

        static Delegate cb_toURL;
        /// <summary>
        /// The handler is marked obsolete because it refers to the obsolete n_ToURL; using an
        /// obsolete member inside an obsolete member raises no compiler warning.
        /// </summary>
        [Obsolete]
        static Delegate GetToURLHandler()
        {
            if (cb_toURL == null)
                cb_toURL = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_ToURL);
            return cb_toURL;
        }

        [Obsolete]
        static IntPtr n_ToURL(IntPtr jnienv, IntPtr native__this)
        {
            // ToLocalJniHandle converts the managed URL returned by an override into a local
            // reference that Java receives.
            return JNIEnv.ToLocalJniHandle(global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).ToURL());
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbFile']/method[@name='toURL' and count(parameter)=0]"
        [Obsolete("deprecated")]
        [Register("toURL", "()Ljava/net/URL;", "GetToURLHandler")]
        public unsafe virtual global::Java.Net.URL ToURL()
        {
            const global::System.String __id = "toURL.()Ljava/net/URL;";
            // Wraps the returned Java URL as Java.Net.URL, taking over its local reference.
            return global::Java.Lang.Object.GetObject<global::Java.Net.URL>(_members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
        }
    }
}
