namespace Pohoda.Core.ViewModels
{
    /// <summary>
    /// A screen that hosts child view models; the parent view model provider keeps these on its stack.
    /// </summary>
    public interface IParentViewModel : IViewModel
    {
    }
}
