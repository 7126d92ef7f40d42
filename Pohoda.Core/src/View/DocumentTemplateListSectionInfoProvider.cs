/*
 * Sections document templates by the first character of their normalized name, using the
 * character's code as the id and the character itself as the title. Templates with no data or a
 * blank name go to one untitled section with id -1.
 */
using Pohoda.Core.ViewModels.DocumentTemplates.GridRows;
using Velsara.Common.Extensions;

namespace Pohoda.Core.View
{
    public class DocumentTemplateListSectionInfoProvider : ListSectionInfoProviderBase<DocumentTemplateGridRowViewModel>
    {
        protected override ListSectionInfo GetHeaderInfo(DocumentTemplateGridRowViewModel item)
        {
            var data = item.Data;
            if (data?.DocumentTemplateNameNormalized?.IsNullOrWhiteSpace() == false)
            {
                // The char widens to long, so a name starting with 'A' gets id 65.
                return ListSectionInfo.Create(item.Data.DocumentTemplateNameNormalized[0], item.Data.DocumentTemplateNameNormalized.Substring(0, 1));
            }
            else
            {
                return ListSectionInfo.Create(-1, string.Empty);
            }
        }
    }
}
