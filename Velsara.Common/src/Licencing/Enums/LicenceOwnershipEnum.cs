/*
 * Lists whether a licence is owned, borrowed, or neither (None).
 */
namespace Velsara.Common.Licencing.Enums
{
    public enum LicenceOwnershipEnum
    {
        None,
        Owned,
        Borrowed
    }
}
