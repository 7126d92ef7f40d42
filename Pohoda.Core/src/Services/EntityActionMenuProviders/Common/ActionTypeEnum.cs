/*
 * Marks an entity action as neutral or destructive.
 */
namespace Pohoda.Core.Services.EntityActionMenuProviders.Common
{
    public enum ActionTypeEnum
    {
        Neutral,
        Destructive
    }
}
