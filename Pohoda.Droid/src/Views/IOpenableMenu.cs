/*
 * Views that can open their items menu on request; with no access modifier the interface is
 * internal.
 */
namespace Pohoda.Droid.Views
{
    interface IOpenableMenu
    {
        void OpenItemsMenu();
    }
}
