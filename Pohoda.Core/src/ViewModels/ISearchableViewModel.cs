/*
 * A searchable view model with an editable Keyword and a read-only SearchKeyword.
 */
namespace Pohoda.Core.ViewModels
{
    public interface ISearchableViewModel
        : IViewModel, IBusyActionSupportViewModel, IAfterViewAppearedRegistrar
    {
        string Keyword { get; set; }

        string SearchKeyword { get; }
    }
}
