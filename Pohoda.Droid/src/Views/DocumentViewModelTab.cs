namespace Pohoda.Droid.Views
{
    /// <summary>
    /// The tabs of a document screen without payments, in their order (the items tab is the third,
    /// as DocumentItemListChildViewModelBase.TabIndex has it).
    /// </summary>
    public enum DocumentViewModelTab
    {
        Header = 0,
        Detail = 1,
        Items = 2
    }
}
