namespace Pohoda.Core.ViewModels
{
    /// <summary>
    /// A detail screen whose data can be edited.
    /// </summary>
    public interface IEditableDetailViewModel : IViewModel
    {
    }
}
