using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.Eet
{
    /// <summary>
    /// Filter item for document status
    /// </summary>
    public class EetDocumentInfoStatusFilterItem
    {
        /// <summary>
        /// Status that this filter entry selects when IsChecked is true.
        /// </summary>
        public DocumentEetStatusEnum EetStatus { get; set; }
        public string Text { get; set; }
        public bool IsChecked { get; set; }
    }
}
