/*
 * Contract for producing a secret key string of a requested byte length.
 */
namespace Velsara.Common.Security
{
    public interface ISecretKeyGenerator
    {
        string Generate(int lengthInBytes);
    }
}
