// Stand-in for Mono.Android's Java.Security.IPrincipal.
using Android.Runtime;
using Java.Interop;

namespace Java.Security
{
    [Register("java/security/Principal", DoNotGenerateAcw = true)]
    public interface IPrincipal : IJavaObject, IJavaPeerable
    {
        string Name { get; }
    }
}
