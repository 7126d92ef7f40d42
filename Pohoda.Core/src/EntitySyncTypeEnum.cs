/*
 * The two sync passes: download changed entities (0) or deleted entities (1).
 */
namespace Pohoda.Core
{
    public enum EntitySyncTypeEnum
    {
        DownloadChangedEntities = 0,
        DownloadDeletedEntities = 1
    }
}
