/*
 * Declares a dialog class with no members and no behavior.
 */
namespace Pohoda.Core.Interaction
{
    public class ListItemActionDialog
    {
        
    }
}
