/*
 * Context for entity actions, carrying only the delete-on-background flag.
 */
namespace Pohoda.Core.Services.EntityActionMenuProviders.Common
{
    public interface IEntityActionContext
    {
        bool DeleteOnBackground { get; }
    }
}
