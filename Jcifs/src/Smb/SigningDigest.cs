/*
 * Wraps the Java class jcifs/smb/SigningDigest so managed code can construct it, feed bytes to it
 * and read its digest through JNI. Every member goes through the shared static _members table,
 * which finds Java constructors, methods and static fields by name-and-signature strings. Managed
 * calls cross into Java through InvokeVirtual*. Java calls on a managed subclass come back through
 * the cached n_* delegates, which find the managed peer and run its overridable method. Byte
 * arrays are copied across the boundary before each call and copied back after it.
 */
using Android.Runtime;
using Java.Interop;
using System;
using Jcifs.Smb;

namespace Jcifs.Smb
{
    /// <summary>
    /// Binds this managed type to the Java class name given; DoNotGenerateAcw marks that no Java
    /// callable wrapper is produced for this type itself, because the Java class it wraps already
    /// exists.
    /// </summary>
    [global::Android.Runtime.Register("jcifs/smb/SigningDigest", DoNotGenerateAcw = true)]
    public class SigningDigest : global::Java.Lang.Object
    {

        /// <summary>
        /// Single lookup table for this class, keyed on the JNI class name and the managed type.
        /// The constructors, Digest, Update and every InterfaceConsts static-field read resolve
        /// their JNI ids through it, so this name must match the one in the Register attribute
        /// above.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("jcifs/smb/SigningDigest", typeof(SigningDigest));

        /// <summary>
        /// Raw JNI class handle for jcifs/smb/SigningDigest; 'new' hides the base class's
        /// class_ref, so code that names this type gets this class rather than the base one.
        /// </summary>
        internal static new IntPtr class_ref
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Gives the base Java.Lang.Object machinery this class's member table, which is how
        /// instance calls on this peer find the right Java class.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get
            {
                return _members;
            }
        }

        /// <summary>
        /// Java class the runtime compares against when it chooses between a virtual and a
        /// non-virtual JNI call; it returns the same handle as class_ref.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override IntPtr ThresholdClass
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Managed type paired with ThresholdClass. When an instance's runtime type is a managed
        /// subclass rather than this type, Java methods reached through _members are called
        /// non-virtually on this class. That way an override calling the base method reaches Java
        /// instead of looping back into itself.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override global::System.Type ThresholdType
        {
            get
            {
                return _members.ManagedPeerType;
            }
        }

        /// <summary>
        /// Used when the runtime wraps a Java object that already exists, such as one returned from
        /// a Java call. transfer says whether this wrapper takes over the given JNI reference or
        /// leaves it with the caller; no Java constructor runs.
        /// </summary>
        protected SigningDigest(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.smb']/class[@name='SigningDigest']/constructor[@name='SigningDigest' and count(parameter)=2 and parameter[1][@type='byte[]'] and parameter[2][@type='boolean']]"
        [Register(".ctor", "([BZ)V", "")]
        public unsafe SigningDigest(byte[] macSigningKey, bool bypass) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A non-zero handle means a Java object is already attached to this instance, as when
            // the Java side created it and the runtime is activating the managed peer. Creating a
            // second Java object then has to be skipped.
            if (Handle != IntPtr.Zero)
                return;

            // Creates a Java byte[] local reference holding a copy of the key; Java works on this
            // array, not on the managed one.
            IntPtr native_macSigningKey = JNIEnv.NewArray(macSigningKey);
            try
            {
                // Argument block on the stack for the two-parameter constructor, filled in the
                // order the signature ([BZ)V declares: byte[] first, then boolean.
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                __args[0] = new JniArgumentValue(native_macSigningKey);
                __args[1] = new JniArgumentValue(bypass);
                // Passing GetType() lets the runtime allocate the Java wrapper class of a managed
                // subclass instead of plain SigningDigest, while the signature string selects the
                // (byte[], boolean) constructor.
                var __r = _members.InstanceMethods.StartCreateInstance("([BZ)V", GetType(), __args);
                // Attaches the new Java object to this instance before FinishCreateInstance runs
                // the constructor. Java code that calls overridden managed methods during
                // construction can then already find this peer. TransferLocalRef lets the wrapper
                // take over the local reference.
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                // Completes construction with the same signature and arguments as
                // StartCreateInstance; the two calls must use matching signatures and keep this
                // order, with SetHandle between them.
                _members.InstanceMethods.FinishCreateInstance("([BZ)V", this, __args);
            }
            finally
            {
                // Copy-back and release happen only when the caller passed a non-null key, because
                // otherwise there is no managed array to fill.
                if (macSigningKey != null)
                {
                    // Writes the Java array back into the caller's key array, so any change Java
                    // made to it during construction shows up afterwards. Then the local reference
                    // is freed, so the Java array is not held until the local frame is released.
                    JNIEnv.CopyArray(native_macSigningKey, macSigningKey);
                    JNIEnv.DeleteLocalRef(native_macSigningKey);
                }

                // Keeps the managed key array reachable until every JNI step that reads or writes
                // it has finished.
                GC.KeepAlive(macSigningKey);
            }
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.smb']/class[@name='SigningDigest']/constructor[@name='SigningDigest' and count(parameter)=2 and parameter[1][@type='SmbTransport'] and parameter[2][@type='NtlmPasswordAuthentication']]"
        [Register(".ctor", "(Ljcifs/smb/SmbTransport;Ljcifs/smb/NtlmPasswordAuthentication;)V", "")]
        public unsafe SigningDigest(global::Jcifs.Smb.SmbTransport transport, global::Jcifs.Smb.NtlmPasswordAuthentication auth) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Same guard as the key constructor: construction is skipped when a Java object is
            // already attached.
            if (Handle != IntPtr.Zero)
                return;

            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                // A null transport or auth is passed as a zero handle, which Java receives as
                // null. Otherwise the cast to Java.Lang.Object reads the wrapper's existing JNI
                // reference, so no new Java object is made for the argument.
                __args[0] = new JniArgumentValue((transport == null) ? IntPtr.Zero : ((global::Java.Lang.Object)transport).Handle);
                __args[1] = new JniArgumentValue((auth == null) ? IntPtr.Zero : ((global::Java.Lang.Object)auth).Handle);
                // Allocation and the constructor call follow the same Start, SetHandle, Finish
                // order as the key constructor, here keyed by the (SmbTransport,
                // NtlmPasswordAuthentication) signature.
                var __r = _members.InstanceMethods.StartCreateInstance("(Ljcifs/smb/SmbTransport;Ljcifs/smb/NtlmPasswordAuthentication;)V", GetType(), __args);
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance("(Ljcifs/smb/SmbTransport;Ljcifs/smb/NtlmPasswordAuthentication;)V", this, __args);
            }
            finally
            {
                // Keeping both wrappers alive stops their Java references from being released
                // while the constructor still uses the handles read above.
                GC.KeepAlive(transport);
                GC.KeepAlive(auth);
            }
        }

        /// <summary>
        /// Cached delegate for Java-to-managed calls of digest(); it is created on first request
        /// and reused after that.
        /// </summary>
        static Delegate cb_digest;

        /// <summary>
        /// Named in Digest's Register attribute. The runtime calls it when it registers natives for
        /// a Java wrapper of a managed subclass, so Java calls to digest() on such an object arrive
        /// in n_Digest.
        /// </summary>
        static Delegate GetDigestHandler()
        {
            if (cb_digest == null)
                cb_digest = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_Digest);
            return cb_digest;
        }

        /// <summary>
        /// Java entry point: finds the managed object behind the Java reference, runs its Digest
        /// (the subclass override if there is one) and returns the bytes as a new Java array.
        /// </summary>
        static IntPtr n_Digest(IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer because the reference belongs to the Java caller's frame; the wrapper
            // must neither take it over nor free it.
            var __this = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SigningDigest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The managed result is copied into a fresh Java byte[], and that local reference is
            // handed back to Java as the return value.
            return JNIEnv.NewArray(__this.Digest());
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SigningDigest']/method[@name='digest' and count(parameter)=0]"
        [Register("digest", "()[B", "GetDigestHandler")]
        public virtual unsafe byte[] Digest()
        {
            // Lookup key in _members made of method name plus JNI signature: digest takes no
            // arguments and returns byte[].
            const string __id = "digest.()[B";
            // There are no arguments, so null stands in for the argument block; _members chooses
            // virtual or non-virtual dispatch as set out for ThresholdType.
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
            // Copies the returned Java array into a new managed byte[] and releases the local
            // reference. After this, changes to either array do not affect the other.
            return (byte[])JNIEnv.GetArray(__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof(byte));
        }

        /// <summary>
        /// Cached delegate for Java-to-managed calls of update(byte[], int, int), built on first
        /// use.
        /// </summary>
        static Delegate cb_update_arrayBII;

        /// <summary>
        /// Referenced by name from Update's Register attribute; the cast fixes the native shape as
        /// (env, this, array, int, int) returning void.
        /// </summary>
        static Delegate GetUpdate_arrayBIIHandler()
        {
            if (cb_update_arrayBII == null)
                cb_update_arrayBII = JNINativeWrapper.CreateDelegate((_JniMarshal_PPLII_V)n_Update_arrayBII);
            return cb_update_arrayBII;
        }

        /// <summary>
        /// Java entry point for update on a managed subclass. It wraps this, copies the Java array
        /// into managed memory and runs the managed Update. Then it writes the managed array back,
        /// so the Java caller sees any bytes the override changed.
        /// </summary>
        static void n_Update_arrayBII(IntPtr jnienv, IntPtr native__this, IntPtr native_input, int offset, int len)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SigningDigest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The Java caller owns this array reference, hence DoNotTransfer. The result is a
            // managed copy, so edits to it reach Java only through the copy-back below.
            var __input = (byte[])JNIEnv.GetArray(native_input, JniHandleOwnership.DoNotTransfer, typeof(byte));
            // offset and len are forwarded as given; nothing here checks them against the array
            // length.
            __this.Update(__input, offset, len);
            // Copy-back happens only when a managed array was obtained.
            if (__input != null)
                JNIEnv.CopyArray(__input, native_input);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SigningDigest']/method[@name='update' and count(parameter)=3 and parameter[1][@type='byte[]'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
        [Register("update", "([BII)V", "GetUpdate_arrayBIIHandler")]
        public virtual unsafe void Update(byte[] input, int offset, int len)
        {
            // Lookup key for update taking byte[], int, int and returning void.
            const string __id = "update.([BII)V";
            // Java receives a new array copied from input, and offset and len index into that
            // copy. For example, an input of length 10 with offset 2 and len 4 hands Java the
            // whole 10-byte copy together with 2 and 4.
            IntPtr native_input = JNIEnv.NewArray(input);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[3];
                __args[0] = new JniArgumentValue(native_input);
                __args[1] = new JniArgumentValue(offset);
                __args[2] = new JniArgumentValue(len);
                // Void call through _members with the Java array, offset and len in signature
                // order.
                _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
            }
            finally
            {
                // Only a non-null input has a Java array to copy back and release.
                if (input != null)
                {
                    // Copies the Java array back into input, so any bytes Java wrote during update
                    // appear in the caller's array.
                    JNIEnv.CopyArray(native_input, input);
                    JNIEnv.DeleteLocalRef(native_input);
                }

                // Keeps input reachable until the copy-back has finished.
                GC.KeepAlive(input);
            }
        }

        /// <summary>
        /// Mirror of the constants and static fields of jcifs.smb.SmbConstants. const members are
        /// fixed numbers compiled into callers; the properties read the Java static field on each
        /// access. Apart from FlagsOffset, the attribute, capability, flag and access constants are
        /// each zero or a single power of two: AttrReadonly|AttrHidden|AttrSystem = 1|2|4 = 7.
        /// CapExtendedSecurity and GenericRead come from unchecked((int)2147483648L), which is
        /// int.MinValue, so test them with (x &amp; flag) != 0 rather than x &gt; 0. Zero values
        /// like CapNone add nothing when ORed; check them with ==.
        /// </summary>
        public static class InterfaceConsts
        {
            // The following are fields from: jcifs.smb.SmbConstants

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='ATTR_ARCHIVE']"
            [Register("ATTR_ARCHIVE")]
            public const int AttrArchive = (int)32;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='ATTR_COMPRESSED']"
            [Register("ATTR_COMPRESSED")]
            public const int AttrCompressed = (int)2048L;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='ATTR_DIRECTORY']"
            [Register("ATTR_DIRECTORY")]
            public const int AttrDirectory = (int)16;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='ATTR_HIDDEN']"
            [Register("ATTR_HIDDEN")]
            public const int AttrHidden = (int)2;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='ATTR_NORMAL']"
            [Register("ATTR_NORMAL")]
            public const int AttrNormal = (int)128;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='ATTR_READONLY']"
            [Register("ATTR_READONLY")]
            public const int AttrReadonly = (int)1;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='ATTR_SYSTEM']"
            [Register("ATTR_SYSTEM")]
            public const int AttrSystem = (int)4;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='ATTR_TEMPORARY']"
            [Register("ATTR_TEMPORARY")]
            public const int AttrTemporary = (int)256;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='ATTR_VOLUME']"
            [Register("ATTR_VOLUME")]
            public const int AttrVolume = (int)8;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='CAP_DFS']"
            [Register("CAP_DFS")]
            public const int CapDfs = (int)4096;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='CAP_EXTENDED_SECURITY']"
            [Register("CAP_EXTENDED_SECURITY")]
            public const int CapExtendedSecurity = unchecked((int)2147483648L);

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='CAP_LARGE_FILES']"
            [Register("CAP_LARGE_FILES")]
            public const int CapLargeFiles = (int)8;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='CAP_LEVEL_II_OPLOCKS']"
            [Register("CAP_LEVEL_II_OPLOCKS")]
            public const int CapLevelIiOplocks = (int)128;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='CAP_LOCK_AND_READ']"
            [Register("CAP_LOCK_AND_READ")]
            public const int CapLockAndRead = (int)256;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='CAP_MPX_MODE']"
            [Register("CAP_MPX_MODE")]
            public const int CapMpxMode = (int)2;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='CAP_NONE']"
            [Register("CAP_NONE")]
            public const int CapNone = (int)0;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='CAP_NT_FIND']"
            [Register("CAP_NT_FIND")]
            public const int CapNtFind = (int)512;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='CAP_NT_SMBS']"
            [Register("CAP_NT_SMBS")]
            public const int CapNtSmbs = (int)16;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='CAP_RAW_MODE']"
            [Register("CAP_RAW_MODE")]
            public const int CapRawMode = (int)1;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='CAP_RPC_REMOTE_APIS']"
            [Register("CAP_RPC_REMOTE_APIS")]
            public const int CapRpcRemoteApis = (int)32;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='CAP_STATUS32']"
            [Register("CAP_STATUS32")]
            public const int CapStatus32 = (int)64;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='CAP_UNICODE']"
            [Register("CAP_UNICODE")]
            public const int CapUnicode = (int)4;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='CMD_OFFSET']"
            [Register("CMD_OFFSET")]
            public const int CmdOffset = (int)4;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='CAPABILITIES']"
            [Register("CAPABILITIES")]
            public static int Capabilities
            {
                // Reads the live Java value on each access instead of a fixed number. Test bits
                // against it, for example (Capabilities & CapDfs) != 0 with CapDfs = 4096.
                get
                {
                    const string __id = "CAPABILITIES.I";
                    // The static field is read through SigningDigest's class reference in
                    // _members, not through a separate table for the SmbConstants interface.
                    return SigningDigest._members.StaticFields.GetInt32Value(__id);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='CONN_TIMEOUT']"
            [Register("CONN_TIMEOUT")]
            public static int ConnTimeout
            {
                // Unlike the const DefaultConnTimeout (35000), which is compiled into callers,
                // this getter reads the current Java value, so the two can differ.
                get
                {
                    const string __id = "CONN_TIMEOUT.I";
                    // Each call is a JNI round trip; a caller that needs the value many times can
                    // keep it in a local.
                    return SigningDigest._members.StaticFields.GetInt32Value(__id);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='CONNECTIONS']"
            [Register("CONNECTIONS")]
            public static global::Java.Util.LinkedList Connections
            {
                // Returns a wrapper for the Java LinkedList held in the static field. The list
                // stays on the Java side, so operations through the wrapper act on that shared
                // Java object.
                get
                {
                    // L...; marks an object-typed field, and the class name inside must match the
                    // Java field's declared type exactly for the lookup to succeed.
                    const string __id = "CONNECTIONS.Ljava/util/LinkedList;";
                    // GetObjectValue returns a new local reference to the object the field
                    // currently holds.
                    var __v = SigningDigest._members.StaticFields.GetObjectValue(__id);
                    // TransferLocalRef hands that local reference to GetObject, which takes it
                    // over, so no local reference is left open here.
                    return global::Java.Lang.Object.GetObject<global::Java.Util.LinkedList>(__v.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='DEFAULT_CAPABILITIES']"
            [Register("DEFAULT_CAPABILITIES")]
            public static int DefaultCapabilities
            {
                // Java-side default capability bits, read on every access. DefaultCapabilities ^
                // Capabilities gives the bits in which the live value differs from the default.
                get
                {
                    const string __id = "DEFAULT_CAPABILITIES.I";
                    return SigningDigest._members.StaticFields.GetInt32Value(__id);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='DEFAULT_FLAGS2']"
            [Register("DEFAULT_FLAGS2")]
            public static int DefaultFlags2
            {
                // Default FLAGS2 bits from Java. Flags2Unicode (32768, bit 15) is the highest
                // Flags2 constant, so every Flags2 bit defined here fits in 16 bits.
                get
                {
                    const string __id = "DEFAULT_FLAGS2.I";
                    return SigningDigest._members.StaticFields.GetInt32Value(__id);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='DEFAULT_CONN_TIMEOUT']"
            [Register("DEFAULT_CONN_TIMEOUT")]
            public const int DefaultConnTimeout = (int)35000;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='DEFAULT_MAX_MPX_COUNT']"
            [Register("DEFAULT_MAX_MPX_COUNT")]
            public const int DefaultMaxMpxCount = (int)10;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='DEFAULT_PORT']"
            [Register("DEFAULT_PORT")]
            public const int DefaultPort = (int)445;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='DEFAULT_RCV_BUF_SIZE']"
            [Register("DEFAULT_RCV_BUF_SIZE")]
            public const int DefaultRcvBufSize = (int)60416;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='DEFAULT_RESPONSE_TIMEOUT']"
            [Register("DEFAULT_RESPONSE_TIMEOUT")]
            public const int DefaultResponseTimeout = (int)30000;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='DEFAULT_SND_BUF_SIZE']"
            [Register("DEFAULT_SND_BUF_SIZE")]
            public const int DefaultSndBufSize = (int)16644;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='DEFAULT_SO_TIMEOUT']"
            [Register("DEFAULT_SO_TIMEOUT")]
            public const int DefaultSoTimeout = (int)35000;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='DEFAULT_SSN_LIMIT']"
            [Register("DEFAULT_SSN_LIMIT")]
            public const int DefaultSsnLimit = (int)250;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='DELETE']"
            [Register("DELETE")]
            public const int Delete = (int)65536;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='ERROR_CODE_OFFSET']"
            [Register("ERROR_CODE_OFFSET")]
            public const int ErrorCodeOffset = (int)5;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FILE_APPEND_DATA']"
            [Register("FILE_APPEND_DATA")]
            public const int FileAppendData = (int)4;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FILE_DELETE']"
            [Register("FILE_DELETE")]
            public const int FileDelete = (int)64;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FILE_EXECUTE']"
            [Register("FILE_EXECUTE")]
            public const int FileExecute = (int)32;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FILE_READ_ATTRIBUTES']"
            [Register("FILE_READ_ATTRIBUTES")]
            public const int FileReadAttributes = (int)128;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FILE_READ_DATA']"
            [Register("FILE_READ_DATA")]
            public const int FileReadData = (int)1;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FILE_READ_EA']"
            [Register("FILE_READ_EA")]
            public const int FileReadEa = (int)8;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FILE_WRITE_ATTRIBUTES']"
            [Register("FILE_WRITE_ATTRIBUTES")]
            public const int FileWriteAttributes = (int)256;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FILE_WRITE_DATA']"
            [Register("FILE_WRITE_DATA")]
            public const int FileWriteData = (int)2;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FILE_WRITE_EA']"
            [Register("FILE_WRITE_EA")]
            public const int FileWriteEa = (int)16;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FLAGS2_EXTENDED_ATTRIBUTES']"
            [Register("FLAGS2_EXTENDED_ATTRIBUTES")]
            public const int Flags2ExtendedAttributes = (int)2;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FLAGS2_EXTENDED_SECURITY_NEGOTIATION']"
            [Register("FLAGS2_EXTENDED_SECURITY_NEGOTIATION")]
            public const int Flags2ExtendedSecurityNegotiation = (int)2048;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FLAGS2_LONG_FILENAMES']"
            [Register("FLAGS2_LONG_FILENAMES")]
            public const int Flags2LongFilenames = (int)1;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FLAGS2_NONE']"
            [Register("FLAGS2_NONE")]
            public const int Flags2None = (int)0;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FLAGS2_PERMIT_READ_IF_EXECUTE_PERM']"
            [Register("FLAGS2_PERMIT_READ_IF_EXECUTE_PERM")]
            public const int Flags2PermitReadIfExecutePerm = (int)8192;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FLAGS2_RESOLVE_PATHS_IN_DFS']"
            [Register("FLAGS2_RESOLVE_PATHS_IN_DFS")]
            public const int Flags2ResolvePathsInDfs = (int)4096;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FLAGS2_SECURITY_SIGNATURES']"
            [Register("FLAGS2_SECURITY_SIGNATURES")]
            public const int Flags2SecuritySignatures = (int)4;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FLAGS2_STATUS32']"
            [Register("FLAGS2_STATUS32")]
            public const int Flags2Status32 = (int)16384;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FLAGS2_UNICODE']"
            [Register("FLAGS2_UNICODE")]
            public const int Flags2Unicode = (int)32768;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FLAGS2']"
            [Register("FLAGS2")]
            public static int Flags2
            {
                // Live FLAGS2 value. A value of 32769 means Flags2Unicode (32768) and
                // Flags2LongFilenames (1) are both set; (Flags2 & Flags2Unicode) != 0 detects the
                // first.
                get
                {
                    const string __id = "FLAGS2.I";
                    return SigningDigest._members.StaticFields.GetInt32Value(__id);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FORCE_UNICODE']"
            [Register("FORCE_UNICODE")]
            public static bool ForceUnicode
            {
                // Boolean fields use the JNI type Z and come back as a C# bool.
                get
                {
                    const string __id = "FORCE_UNICODE.Z";
                    return SigningDigest._members.StaticFields.GetBooleanValue(__id);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FLAGS_COPY_SOURCE_MODE_ASCII']"
            [Register("FLAGS_COPY_SOURCE_MODE_ASCII")]
            public const int FlagsCopySourceModeAscii = (int)8;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FLAGS_COPY_TARGET_MODE_ASCII']"
            [Register("FLAGS_COPY_TARGET_MODE_ASCII")]
            public const int FlagsCopyTargetModeAscii = (int)4;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FLAGS_LOCK_AND_READ_WRITE_AND_UNLOCK']"
            [Register("FLAGS_LOCK_AND_READ_WRITE_AND_UNLOCK")]
            public const int FlagsLockAndReadWriteAndUnlock = (int)1;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FLAGS_NONE']"
            [Register("FLAGS_NONE")]
            public const int FlagsNone = (int)0;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FLAGS_NOTIFY_OF_MODIFY_ACTION']"
            [Register("FLAGS_NOTIFY_OF_MODIFY_ACTION")]
            public const int FlagsNotifyOfModifyAction = (int)64;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FLAGS_OFFSET']"
            [Register("FLAGS_OFFSET")]
            public const int FlagsOffset = (int)9;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FLAGS_OPLOCK_REQUESTED_OR_GRANTED']"
            [Register("FLAGS_OPLOCK_REQUESTED_OR_GRANTED")]
            public const int FlagsOplockRequestedOrGranted = (int)32;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FLAGS_PATH_NAMES_CANONICALIZED']"
            [Register("FLAGS_PATH_NAMES_CANONICALIZED")]
            public const int FlagsPathNamesCanonicalized = (int)16;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FLAGS_PATH_NAMES_CASELESS']"
            [Register("FLAGS_PATH_NAMES_CASELESS")]
            public const int FlagsPathNamesCaseless = (int)8;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FLAGS_RECEIVE_BUFFER_POSTED']"
            [Register("FLAGS_RECEIVE_BUFFER_POSTED")]
            public const int FlagsReceiveBufferPosted = (int)2;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FLAGS_RESPONSE']"
            [Register("FLAGS_RESPONSE")]
            public const int FlagsResponse = (int)128;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FLAGS_TARGET_MUST_BE_DIRECTORY']"
            [Register("FLAGS_TARGET_MUST_BE_DIRECTORY")]
            public const int FlagsTargetMustBeDirectory = (int)2;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FLAGS_TARGET_MUST_BE_FILE']"
            [Register("FLAGS_TARGET_MUST_BE_FILE")]
            public const int FlagsTargetMustBeFile = (int)1;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FLAGS_TREE_COPY']"
            [Register("FLAGS_TREE_COPY")]
            public const int FlagsTreeCopy = (int)32;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='FLAGS_VERIFY_ALL_WRITES']"
            [Register("FLAGS_VERIFY_ALL_WRITES")]
            public const int FlagsVerifyAllWrites = (int)16;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='GENERIC_ALL']"
            [Register("GENERIC_ALL")]
            public const int GenericAll = (int)268435456;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='GENERIC_EXECUTE']"
            [Register("GENERIC_EXECUTE")]
            public const int GenericExecute = (int)536870912;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='GENERIC_READ']"
            [Register("GENERIC_READ")]
            public const int GenericRead = unchecked((int)2147483648L);

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='GENERIC_WRITE']"
            [Register("GENERIC_WRITE")]
            public const int GenericWrite = (int)1073741824;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='HEADER_LENGTH']"
            [Register("HEADER_LENGTH")]
            public const int HeaderLength = (int)32;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='LADDR']"
            [Register("LADDR")]
            public static global::Java.Net.InetAddress Laddr
            {
                // Address object from the Java static field, wrapped the same way as the other
                // object-valued fields.
                get
                {
                    const string __id = "LADDR.Ljava/net/InetAddress;";
                    var __v = SigningDigest._members.StaticFields.GetObjectValue(__id);
                    return global::Java.Lang.Object.GetObject<global::Java.Net.InetAddress>(__v.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='LM_COMPATIBILITY']"
            [Register("LM_COMPATIBILITY")]
            public static int LmCompatibility
            {
                // Integer setting read from Java on each get; no range is enforced here, and the
                // value comes back exactly as Java holds it.
                get
                {
                    const string __id = "LM_COMPATIBILITY.I";
                    return SigningDigest._members.StaticFields.GetInt32Value(__id);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='LPORT']"
            [Register("LPORT")]
            public static int Lport
            {
                // Read live; the const DefaultPort (445) is a separate fixed value that this
                // getter does not consult.
                get
                {
                    const string __id = "LPORT.I";
                    return SigningDigest._members.StaticFields.GetInt32Value(__id);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='MAX_MPX_COUNT']"
            [Register("MAX_MPX_COUNT")]
            public static int MaxMpxCount
            {
                // Live counterpart of the const DefaultMaxMpxCount (10); in this code only the
                // Java field is returned, and the const is not used as a fallback.
                get
                {
                    const string __id = "MAX_MPX_COUNT.I";
                    return SigningDigest._members.StaticFields.GetInt32Value(__id);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='MILLISECONDS_BETWEEN_1970_AND_1601']"
            [Register("MILLISECONDS_BETWEEN_1970_AND_1601")]
            public const long MillisecondsBetween1970And1601 = (long)11644473600000L;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='NATIVE_LANMAN']"
            [Register("NATIVE_LANMAN")]
            public static string NativeLanman
            {
                // JNIEnv.GetString copies the Java string into a new managed string and, because
                // of TransferLocalRef, releases the local reference. A string that has already
                // been returned does not change when the Java field changes later.
                get
                {
                    const string __id = "NATIVE_LANMAN.Ljava/lang/String;";
                    var __v = SigningDigest._members.StaticFields.GetObjectValue(__id);
                    return JNIEnv.GetString(__v.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='NATIVE_OS']"
            [Register("NATIVE_OS")]
            public static string NativeOs
            {
                // Same string path as NativeLanman, keyed on NATIVE_OS.
                get
                {
                    const string __id = "NATIVE_OS.Ljava/lang/String;";
                    var __v = SigningDigest._members.StaticFields.GetObjectValue(__id);
                    return JNIEnv.GetString(__v.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='NETBIOS_HOSTNAME']"
            [Register("NETBIOS_HOSTNAME")]
            public static string NetbiosHostname
            {
                // Another live string read: each access performs a field lookup, a string copy and
                // a reference release.
                get
                {
                    const string __id = "NETBIOS_HOSTNAME.Ljava/lang/String;";
                    var __v = SigningDigest._members.StaticFields.GetObjectValue(__id);
                    return JNIEnv.GetString(__v.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='NULL_TRANSPORT']"
            [Register("NULL_TRANSPORT")]
            public static global::Jcifs.Smb.SmbTransport NullTransport
            {
                // Wraps the SmbTransport object held in the Java static field; the wrapper refers
                // to that same Java object, not a copy of it.
                get
                {
                    const string __id = "NULL_TRANSPORT.Ljcifs/smb/SmbTransport;";
                    var __v = SigningDigest._members.StaticFields.GetObjectValue(__id);
                    return global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbTransport>(__v.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='OEM_ENCODING']"
            [Register("OEM_ENCODING")]
            public static string OemEncoding
            {
                // Unlike the const UniEncoding, whose value is fixed here, OemEncoding is read
                // from Java on every access.
                get
                {
                    const string __id = "OEM_ENCODING.Ljava/lang/String;";
                    var __v = SigningDigest._members.StaticFields.GetObjectValue(__id);
                    return JNIEnv.GetString(__v.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='OPEN_FUNCTION_FAIL_IF_EXISTS']"
            [Register("OPEN_FUNCTION_FAIL_IF_EXISTS")]
            public const int OpenFunctionFailIfExists = (int)0;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='OPEN_FUNCTION_OVERWRITE_IF_EXISTS']"
            [Register("OPEN_FUNCTION_OVERWRITE_IF_EXISTS")]
            public const int OpenFunctionOverwriteIfExists = (int)32;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='PID']"
            [Register("PID")]
            public static int Pid
            {
                // Integer read from Java on every access.
                get
                {
                    const string __id = "PID.I";
                    return SigningDigest._members.StaticFields.GetInt32Value(__id);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='RCV_BUF_SIZE']"
            [Register("RCV_BUF_SIZE")]
            public static int RcvBufSize
            {
                // Live value; the const DefaultRcvBufSize (60416) is separate, and this getter
                // does not fall back to it.
                get
                {
                    const string __id = "RCV_BUF_SIZE.I";
                    return SigningDigest._members.StaticFields.GetInt32Value(__id);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='READ_CONTROL']"
            [Register("READ_CONTROL")]
            public const int ReadControl = (int)131072;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='RESPONSE_TIMEOUT']"
            [Register("RESPONSE_TIMEOUT")]
            public static int ResponseTimeout
            {
                // Returns whatever Java currently holds, independent of the const
                // DefaultResponseTimeout (30000).
                get
                {
                    const string __id = "RESPONSE_TIMEOUT.I";
                    return SigningDigest._members.StaticFields.GetInt32Value(__id);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='SECURITY_SHARE']"
            [Register("SECURITY_SHARE")]
            public const int SecurityShare = (int)0;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='SECURITY_USER']"
            [Register("SECURITY_USER")]
            public const int SecurityUser = (int)1;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='SIGNATURE_OFFSET']"
            [Register("SIGNATURE_OFFSET")]
            public const int SignatureOffset = (int)14;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='SIGNPREF']"
            [Register("SIGNPREF")]
            public static bool Signpref
            {
                // Boolean read through a field key ending in Z.
                get
                {
                    const string __id = "SIGNPREF.Z";
                    return SigningDigest._members.StaticFields.GetBooleanValue(__id);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='SND_BUF_SIZE']"
            [Register("SND_BUF_SIZE")]
            public static int SndBufSize
            {
                // Live counterpart of the const DefaultSndBufSize (16644).
                get
                {
                    const string __id = "SND_BUF_SIZE.I";
                    return SigningDigest._members.StaticFields.GetInt32Value(__id);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='SO_TIMEOUT']"
            [Register("SO_TIMEOUT")]
            public static int SoTimeout
            {
                // Live value; the separate const DefaultSoTimeout is 35000, the same number as
                // DefaultConnTimeout.
                get
                {
                    const string __id = "SO_TIMEOUT.I";
                    return SigningDigest._members.StaticFields.GetInt32Value(__id);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='SSN_LIMIT']"
            [Register("SSN_LIMIT")]
            public static int SsnLimit
            {
                // Live counterpart of the const DefaultSsnLimit (250).
                get
                {
                    const string __id = "SSN_LIMIT.I";
                    return SigningDigest._members.StaticFields.GetInt32Value(__id);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='SYNCHRONIZE']"
            [Register("SYNCHRONIZE")]
            public const int Synchronize = (int)1048576;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='TCP_NODELAY']"
            [Register("TCP_NODELAY")]
            public static bool TcpNodelay
            {
                // Boolean fetched from Java on each access.
                get
                {
                    const string __id = "TCP_NODELAY.Z";
                    return SigningDigest._members.StaticFields.GetBooleanValue(__id);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='TID_OFFSET']"
            [Register("TID_OFFSET")]
            public const int TidOffset = (int)24;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='TZ']"
            [Register("TZ")]
            public static global::Java.Util.TimeZone Tz
            {
                // Wraps the Java TimeZone held in the static field; every read fetches whatever
                // object the field holds at that moment.
                get
                {
                    const string __id = "TZ.Ljava/util/TimeZone;";
                    var __v = SigningDigest._members.StaticFields.GetObjectValue(__id);
                    return global::Java.Lang.Object.GetObject<global::Java.Util.TimeZone>(__v.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='UNI_ENCODING']"
            [Register("UNI_ENCODING")]
            public const string UniEncoding = (string)"UTF-16LE";

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='USE_BATCHING']"
            [Register("USE_BATCHING")]
            public static bool UseBatching
            {
                // Each Use* getter reads its own Java boolean, and none depends on another in this
                // code.
                get
                {
                    const string __id = "USE_BATCHING.Z";
                    return SigningDigest._members.StaticFields.GetBooleanValue(__id);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='USE_EXTSEC']"
            [Register("USE_EXTSEC")]
            public static bool UseExtsec
            {
                // Live boolean; no value is cached on the managed side.
                get
                {
                    const string __id = "USE_EXTSEC.Z";
                    return SigningDigest._members.StaticFields.GetBooleanValue(__id);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='USE_NTSMBS']"
            [Register("USE_NTSMBS")]
            public static bool UseNtsmbs
            {
                // Read on every access through the Z-typed key.
                get
                {
                    const string __id = "USE_NTSMBS.Z";
                    return SigningDigest._members.StaticFields.GetBooleanValue(__id);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='USE_NTSTATUS']"
            [Register("USE_NTSTATUS")]
            public static bool UseNtstatus
            {
                // Live boolean read from the Java class.
                get
                {
                    const string __id = "USE_NTSTATUS.Z";
                    return SigningDigest._members.StaticFields.GetBooleanValue(__id);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='USE_UNICODE']"
            [Register("USE_UNICODE")]
            public static bool UseUnicode
            {
                // Live boolean; the const UniEncoding is a separate value and is not consulted
                // here.
                get
                {
                    const string __id = "USE_UNICODE.Z";
                    return SigningDigest._members.StaticFields.GetBooleanValue(__id);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='VC_NUMBER']"
            [Register("VC_NUMBER")]
            public const int VcNumber = (int)1;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='WRITE_DAC']"
            [Register("WRITE_DAC")]
            public const int WriteDac = (int)262144;

            // Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbConstants']/field[@name='WRITE_OWNER']"
            [Register("WRITE_OWNER")]
            public const int WriteOwner = (int)524288;
        }
    }
}
