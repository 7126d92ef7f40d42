/*
 * Wraps a single string key.
 */
namespace Pohoda.Core.DataTypes
{
    public class GeneralListItemKeyWrapper
    {
        public string Key { get; set; }
    }
}
