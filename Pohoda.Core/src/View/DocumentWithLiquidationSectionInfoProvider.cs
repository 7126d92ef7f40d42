/*
 * Groups documents with liquidations into one list section per calendar day, taking both the
 * numeric section id and the shown title from each document's Date.
 */
using IDocumentWithLiquidations = Pohoda.Core.DataModels.Interfaces.IDocumentWithLiquidations;
using Pohoda.Core.DataModels.Interfaces;

namespace Pohoda.Core.View
{
    public class DocumentWithLiquidationSectionInfoProvider<TDocumentWithLiquidations> : DocumentListSectionInfoProvider<TDocumentWithLiquidations>
        where TDocumentWithLiquidations : class, IDocumentWithLiquidations
    {
        /// <summary>
        /// Parsing the yyyyMMdd digits gives ids that grow with the date, so a later day always
        /// gets a larger id.
        /// </summary>
        protected override ListSectionInfo GetHeaderInfo(TDocumentWithLiquidations item)
        {
            // One section per day; for example 5 March 2024 gives id 20240305 and the title
            // "05.03.2024".
            return ListSectionInfo.Create(
                long.Parse(item.Date.ToString("yyyyMMdd")),
                item.Date.ToString("dd.MM.yyyy"));
        }
    }
}
