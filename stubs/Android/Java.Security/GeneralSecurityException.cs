// Stand-in for Mono.Android's Java.Security exceptions that the stand-in's providers throw.
using Android.Runtime;

namespace Java.Security
{
    [Register("java/security/GeneralSecurityException", DoNotGenerateAcw = true)]
    public class GeneralSecurityException : Java.Lang.Exception
    {
        public GeneralSecurityException(string message) : base(message) { }
        public GeneralSecurityException(string message, Java.Lang.Throwable cause) : base(message, cause) { }
    }

    [Register("java/security/SignatureException", DoNotGenerateAcw = true)]
    public class SignatureException : GeneralSecurityException
    {
        /// <summary>
        /// SignatureException and the exception classes after it take only a message here, while
        /// the library classes also have constructors that take a cause.
        /// </summary>
        public SignatureException(string message) : base(message) { }
    }

    [Register("java/security/InvalidKeyException", DoNotGenerateAcw = true)]
    public class InvalidKeyException : GeneralSecurityException
    {
        public InvalidKeyException(string message) : base(message) { }
    }

    [Register("java/security/KeyStoreException", DoNotGenerateAcw = true)]
    public class KeyStoreException : GeneralSecurityException
    {
        public KeyStoreException(string message) : base(message) { }
    }

    [Register("java/security/NoSuchAlgorithmException", DoNotGenerateAcw = true)]
    public class NoSuchAlgorithmException : GeneralSecurityException
    {
        public NoSuchAlgorithmException(string message) : base(message) { }
    }
}

namespace Java.Security.Cert
{
    [Register("java/security/cert/CertificateException", DoNotGenerateAcw = true)]
    public class CertificateException : GeneralSecurityException
    {
        public CertificateException(string message) : base(message) { }
    }

    [Register("java/security/cert/CertPathValidatorException", DoNotGenerateAcw = true)]
    public class CertPathValidatorException : GeneralSecurityException
    {
        public CertPathValidatorException(string message) : base(message) { }
    }
}
