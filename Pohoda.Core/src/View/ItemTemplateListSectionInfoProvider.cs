/*
 * Sections item templates by the first character of the normalized name, with the character code
 * as the id, so 'B' gives 66. A null or whitespace name yields id -1 with an empty title.
 */
using Pohoda.Core.DataModels;

namespace Pohoda.Core.View
{
    public class ItemTemplateListSectionInfoProvider : ListSectionInfoProviderBase<ItemTemplate>
    {
        protected override ListSectionInfo GetHeaderInfo(ItemTemplate item)
        {
            if (string.IsNullOrWhiteSpace(item.NameNormalized))
            {
                return ListSectionInfo.Create(-1, string.Empty);
            }

            return ListSectionInfo.Create(item.NameNormalized[0], item.NameNormalized[0].ToString());
        }
    }
}
