using System;

namespace Pohoda.Core.Events;

/// <summary>
/// Event containing information about changing an item.
/// </summary>
/// <typeparam name="TItem">Type of item.</typeparam>
public class ListItemChangedEventArgs<TItem> : EventArgs
{
    /// <summary>
    /// Default constructor of <see cref="ListItemChangedEventArgs{TItem}"/>.
    /// </summary>
    /// <param name="newItem">New item.</param>
    /// <param name="itemIndex">Index in the list</param>
    public ListItemChangedEventArgs(TItem newItem, int itemIndex)
    {
        // The index is the item's position in the list. It is stored as given and not checked
        // against the list bounds.
        NewItem = newItem;
        ItemIndex = itemIndex;
    }

    /// <summary>
    /// Index of item.
    /// </summary>
    public int ItemIndex { get; set; }

    /// <summary>
    /// New item.
    /// </summary>
    public TItem NewItem { get; set; }
}
