/*
 * Groups items by whether their sale date is null or not.
 */
namespace Pohoda.Core.Eet
{
    public enum EetSaleDateGroupEnum
    {
        SaleDateIsNull,
        SaleDateIsNotNull
    }
}
