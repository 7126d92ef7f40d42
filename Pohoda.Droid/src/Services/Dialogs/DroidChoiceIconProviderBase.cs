/*
 * Passes the untyped GetIcon(object) call to each provider's typed override by casting, so a
 * choice of another type makes the cast throw.
 */
namespace Pohoda.Droid.Services.Dialogs
{
    public abstract class DroidChoiceIconProviderBase<TChoice> : IDroidChoiceIconProvider<TChoice>
    {
        protected abstract int GetIcon(TChoice choice);

        public int GetIcon(object choice)
        {
            return GetIcon((TChoice)choice);
        }
    }
}
