/*
 * Wraps one ItemTemplate as a grid row. It passes the template to the base row type and adds a
 * settable currency code string.
 */
using Pohoda.Core.DataModels;

namespace Pohoda.Core.ViewModels.ItemTemplates
{
    public class ItemTemplateGridRowViewModel : GridRowViewModelBase<ItemTemplate>
    {
        public string SelectedCurrencyCode { get; set; }

        public ItemTemplateGridRowViewModel(ItemTemplate data)
            : base(data)
        {
        }
    }
}
