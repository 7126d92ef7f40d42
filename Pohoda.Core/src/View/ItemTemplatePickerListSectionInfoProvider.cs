/*
 * Supplies first-letter sections for the transfer list, while the base class handles the selected
 * and searched cases. The id is the code of the first character of the normalized name, or -1 with
 * an empty title when the name is blank.
 */
using Pohoda.Core.ViewModels.Documents;
using Velsara.Common.Extensions;

namespace Pohoda.Core.View
{
    public class ItemTemplatePickerListSectionInfoProvider : TransferListSectionInfoProviderBase<ItemTemplateTransferGridRowViewModel>
    {
        protected override ListSectionInfo GetItemHeaderInfo(ItemTemplateTransferGridRowViewModel item)
        {
            if (item.Data.NameNormalized.IsNullOrWhiteSpace())
            {
                return ListSectionInfo.Create(-1, string.Empty);
            }

            return ListSectionInfo.Create(item.Data.NameNormalized[0], item.Data.NameNormalized[0].ToString());
        }
    }
}
