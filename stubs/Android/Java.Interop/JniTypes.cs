// Stand-in for Java.Interop's value types of generated bindings: JniObjectReference, JniType,
// JniArgumentValue and IJavaPeerable. With no JVM every reference is the null handle.
using System;

namespace Java.Interop
{
    public struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle) { Handle = handle; }
        public IntPtr Handle { get; }
        public bool IsValid => Handle != IntPtr.Zero;
    }

    public sealed class JniType
    {
        public JniObjectReference PeerReference { get; }
    }

    public interface IJavaPeerable : IDisposable
    {
        JniPeerMembers JniPeerMembers { get; }
    }

    // Unmanaged, as generated bindings stackalloc their arguments.
    public struct JniArgumentValue
    {
        readonly long bits;

        public JniArgumentValue(bool value) { bits = value ? 1 : 0; }
        public JniArgumentValue(sbyte value) { bits = value; }
        public JniArgumentValue(char value) { bits = value; }
        public JniArgumentValue(short value) { bits = value; }
        public JniArgumentValue(int value) { bits = value; }
        public JniArgumentValue(long value) { bits = value; }
        public JniArgumentValue(float value) { bits = BitConverter.SingleToInt32Bits(value); }
        public JniArgumentValue(double value) { bits = BitConverter.DoubleToInt64Bits(value); }
        public JniArgumentValue(IntPtr value) { bits = (long)value; }
        public JniArgumentValue(JniObjectReference value) { bits = (long)value.Handle; }
    }
}
