/*
 * Two-valued response status; an unset field of this type holds Successful, the zero value.
 */
namespace Pohoda.Core.Services.Enums
{
    public enum PohodaResponseStatus
    {
        Successful,
        Failed
    }
}
