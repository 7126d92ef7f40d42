/*
 * Gives the icon resource id for a dialog choice; choices of type TChoice are passed in as object.
 */
namespace Pohoda.Droid.Services.Dialogs;

public interface IDroidChoiceIconProvider<TChoice>
{
    int GetIcon(object choice);
}
