/*
 * Sections registration number rows, checking the view model state in a fixed order. During a
 * search it uses the first three characters of the name, and when all numbers are loading it uses
 * the item template name. Serial numbers use the name prefix, and all other rows use the
 * expiration month. A row with a blank key or an empty Guid falls into the untitled section with
 * id -1.
 */
using System;
using Pohoda.Core.Extensions;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.ItemTemplates;
using Velsara.Common.Extensions;

namespace Pohoda.Core.View
{
    public class RegistrationNumberTransferListSectionInfoProvider : TransferListSectionInfoProviderBase<ItemTemplateRegistrationNumberTransferGridRowViewModel>
    {
        private const int RegistrationNumberNameLength = 3;

        protected override ListSectionInfo GetItemHeaderInfo(ItemTemplateRegistrationNumberTransferGridRowViewModel item)
        {
            // The view model must also implement ISearchableViewModel or this cast throws. The
            // search case takes precedence over every other case.
            if (((ISearchableViewModel)ViewModel).SearchKeyword.IsNullOrWhiteSpace() == false)
            {
                if (item.Data.Name.IsNullOrWhiteSpace() || item.Guid.IsEmpty())
                {
                    return CreateEmptyListSectionInfo();
                }

                return CreateListSectionInfoByName(item);
            }

            // This cast requires the view model to be an
            // ItemTemplateRegistrationNumberTransferViewModel.
            if (((ItemTemplateRegistrationNumberTransferViewModel)ViewModel).IsLoadingAllRegistrationNumbers)
            {
                if (item.Data.ItemTemplateName.IsNullOrWhiteSpace() || item.Guid.IsEmpty())
                {
                    return CreateEmptyListSectionInfo();
                }

                return ListSectionInfo.Create(item.Data.ItemTemplateName.ConvertToLong(), item.Data.ItemTemplateName);
            }

            if (item.Data.IsSerialNumber)
            {
                if (item.Data.Name.IsNullOrWhiteSpace() || item.Guid.IsEmpty())
                {
                    return CreateEmptyListSectionInfo();
                }

                return CreateListSectionInfoByName(item);
            }

            if (item.Guid.IsEmpty())
            {
                return CreateEmptyListSectionInfo();
            }

            if (item.Data.ExpirationDate == null)
            {
                // long.MaxValue is above the tick count of any DateTime, so the section for rows
                // without an expiration date never shares an id with a dated section.
                return ListSectionInfo.Create(long.MaxValue, SharedStrings.WithoutExpirationDate.ToLower());
            }

            // Using Ticks as the id makes each distinct expiration value its own section, even
            // though the title shows only the year and month.
            return ListSectionInfo.Create(item.Data.ExpirationDate.Value.Ticks, $"{SharedStrings.Expiration.ToLower()} {item.Data.ExpirationDate.Value:Y}");
        }

        private static ListSectionInfo CreateListSectionInfoByName(ItemTemplateRegistrationNumberTransferGridRowViewModel item)
        {
            // Math.Min keeps Substring in range: "AB" gives "AB", and "ABCDE" gives "ABC".
            var number = item.Data.Name.Substring(0, Math.Min(RegistrationNumberNameLength, item.Data.Name.Length));
            return ListSectionInfo.Create(number.ConvertToLong(), number);
        }

        private static ListSectionInfo CreateEmptyListSectionInfo()
        {
            return ListSectionInfo.Create(-1, string.Empty);
        }
    }
}
