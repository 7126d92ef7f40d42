/*
 * Lets a data model carry the EET item type chosen for it.
 */
using Pohoda.Core.Eet;

namespace Pohoda.Core.DataModels.Interfaces
{
    public interface IEetItemTypeSupport
    {
        EetItemTypeEnum EetItemType { get; set; }
    }
}
