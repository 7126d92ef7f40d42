/*
 * A shared string identifier for the new-entity action; its value equals its name.
 */
namespace Pohoda.Core.Constants
{
    public static class ActionId
    {
        public const string NewEntityAction = "NewEntityAction";
    }
}
