namespace Pohoda.Core.ViewModels.InitParameters
{
    /// <summary>
    /// Adds the edit-or-view choice on top of the detail parameters, so one screen type can serve
    /// both modes.
    /// </summary>
    public abstract class EditableDetailViewModelInitParameterBase : DetailViewModelInitParameterBase
    {
        /// <summary>
        /// Parameter which indicates if specific detail will be edited or just viewed.
        /// </summary>
        public bool IsEditable { get; set; }
    }
}
