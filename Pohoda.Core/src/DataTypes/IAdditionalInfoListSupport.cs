/*
 * Attaches a synchronization additional info list to an entity.
 */
using Pohoda.Core.Api.Core.SynchronizationInfo;

namespace Pohoda.Core.DataTypes
{
    public interface IAdditionalInfoListSupport
    {
        AdditionalInfoListDto AdditionalInfoList { get; set; }
    }
}
