// Stand-in for Mono.Android's Java.Security key interfaces (IKey, IPrivateKey, IPublicKey). A key
// here is held by .NET's own RSA or ECDSA object, which does the work of the Java provider.
using System;
using System.Security.Cryptography;
using Android.Runtime;
using Java.Interop;

namespace Java.Security
{
    [Register("java/security/Key", DoNotGenerateAcw = true)]
    public interface IKey : IJavaObject, IJavaPeerable
    {
        string Algorithm { get; }
        byte[] GetEncoded();
    }

    [Register("java/security/PrivateKey", DoNotGenerateAcw = true)]
    public interface IPrivateKey : IKey
    {
    }

    [Register("java/security/PublicKey", DoNotGenerateAcw = true)]
    public interface IPublicKey : IKey
    {
    }

    /// <summary>A key of the stand-in's provider: the .NET algorithm object that holds it.</summary>
    internal abstract class AsymmetricKey : Java.Lang.Object, IKey
    {
        protected AsymmetricKey(AsymmetricAlgorithm algorithm) { Value = algorithm; }

        internal AsymmetricAlgorithm Value { get; }
        public string Algorithm => Value is RSA ? "RSA" : Value is ECDsa ? "EC" : Value.GetType().Name;
        public abstract byte[] GetEncoded();
    }

    internal sealed class PrivateKey : AsymmetricKey, IPrivateKey
    {
        internal PrivateKey(AsymmetricAlgorithm algorithm) : base(algorithm) { }
        public override byte[] GetEncoded() => Value.ExportPkcs8PrivateKey();
    }

    internal sealed class PublicKey : AsymmetricKey, IPublicKey
    {
        internal PublicKey(AsymmetricAlgorithm algorithm) : base(algorithm) { }
        public override byte[] GetEncoded() => Value.ExportSubjectPublicKeyInfo();
    }
}
