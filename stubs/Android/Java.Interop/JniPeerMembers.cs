// Stand-in for Java.Interop's JniPeerMembers (the JNI member access of generated Java bindings).
// No JVM runs here: a binding's field, method or constructor call reaches the JVM through these
// members, and each such call throws JvmUnavailableException.
using System;

namespace Java.Interop
{
    public class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerTypeName = jniPeerTypeName;
            ManagedPeerType = managedPeerType;
            InstanceMethods = new JniInstanceMethods(this);
            StaticMethods = new JniStaticMethods(this);
            InstanceFields = new JniInstanceFields(this);
            StaticFields = new JniStaticFields(this);
        }

        public string JniPeerTypeName { get; }
        public Type ManagedPeerType { get; }
        /// <summary>
        /// Reading this throws in the stub, where Java.Interop returns the looked-up Java class.
        /// </summary>
        public JniType JniPeerType => throw new JvmUnavailableException("class " + JniPeerTypeName);
        public JniInstanceMethods InstanceMethods { get; }
        public JniStaticMethods StaticMethods { get; }
        public JniInstanceFields InstanceFields { get; }
        public JniStaticFields StaticFields { get; }

        /// <summary>
        /// Call only builds the exception from the type and member names; each member throws it, so
        /// the message names what was reached.
        /// </summary>
        Exception Call(string member) => new JvmUnavailableException(JniPeerTypeName + "." + member);

        public sealed class JniInstanceMethods
        {
            readonly JniPeerMembers members;
            internal JniInstanceMethods(JniPeerMembers members) { this.members = members; }

            /// <summary>
            /// Creating a bound Java object fails here at its first step, so no binding constructor
            /// that goes through JNI can complete, where Java.Interop would create the Java
            /// instance.
            /// </summary>
            public unsafe JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters) => throw members.Call("<init>" + constructorSignature);
            public unsafe void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters) => throw members.Call("<init>" + constructorSignature);
            public unsafe void InvokeAbstractVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw members.Call(encodedMember);
            public unsafe bool InvokeAbstractBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw members.Call(encodedMember);
            public unsafe int InvokeAbstractInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw members.Call(encodedMember);
            public unsafe JniObjectReference InvokeAbstractObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw members.Call(encodedMember);
            public unsafe void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw members.Call(encodedMember);
            public unsafe bool InvokeVirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw members.Call(encodedMember);
            public unsafe int InvokeVirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw members.Call(encodedMember);
            public unsafe long InvokeVirtualInt64Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw members.Call(encodedMember);
            public unsafe JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw members.Call(encodedMember);
            public unsafe JniObjectReference InvokeNonvirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw members.Call(encodedMember);
        }

        public sealed class JniStaticMethods
        {
            readonly JniPeerMembers members;
            internal JniStaticMethods(JniPeerMembers members) { this.members = members; }

            public unsafe void InvokeVoidMethod(string encodedMember, JniArgumentValue* parameters) => throw members.Call(encodedMember);
            public unsafe bool InvokeBooleanMethod(string encodedMember, JniArgumentValue* parameters) => throw members.Call(encodedMember);
            public unsafe int InvokeInt32Method(string encodedMember, JniArgumentValue* parameters) => throw members.Call(encodedMember);
            public unsafe JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters) => throw members.Call(encodedMember);
        }

        public sealed class JniInstanceFields
        {
            readonly JniPeerMembers members;
            internal JniInstanceFields(JniPeerMembers members) { this.members = members; }

            public bool GetBooleanValue(string encodedMember, IJavaPeerable self) => throw members.Call(encodedMember);
            public int GetInt32Value(string encodedMember, IJavaPeerable self) => throw members.Call(encodedMember);
            public long GetInt64Value(string encodedMember, IJavaPeerable self) => throw members.Call(encodedMember);
            public JniObjectReference GetObjectValue(string encodedMember, IJavaPeerable self) => throw members.Call(encodedMember);
            public void SetValue(string encodedMember, IJavaPeerable self, bool value) => throw members.Call(encodedMember);
            public void SetValue(string encodedMember, IJavaPeerable self, int value) => throw members.Call(encodedMember);
            public void SetValue(string encodedMember, IJavaPeerable self, long value) => throw members.Call(encodedMember);
            public void SetValue(string encodedMember, IJavaPeerable self, JniObjectReference value) => throw members.Call(encodedMember);
        }

        public sealed class JniStaticFields
        {
            readonly JniPeerMembers members;
            internal JniStaticFields(JniPeerMembers members) { this.members = members; }

            public bool GetBooleanValue(string encodedMember) => throw members.Call(encodedMember);
            public int GetInt32Value(string encodedMember) => throw members.Call(encodedMember);
            public JniObjectReference GetObjectValue(string encodedMember) => throw members.Call(encodedMember);
            public void SetValue(string encodedMember, bool value) => throw members.Call(encodedMember);
            public void SetValue(string encodedMember, int value) => throw members.Call(encodedMember);
            public void SetValue(string encodedMember, JniObjectReference value) => throw members.Call(encodedMember);
        }
    }
}
