/*
 * Pairs the current and original forms of an updated item. The static Create infers both type
 * arguments, and both properties are read-only after construction.
 */
namespace Velsara.Common.Util
{
    public static class UpdatedEnumerableItem
    {
        public static UpdatedEnumerableItem<TCurrent, TOriginal> Create<TCurrent, TOriginal>(TCurrent current, TOriginal original)
        {
            return new UpdatedEnumerableItem<TCurrent, TOriginal>(current, original);
        }
    }

    public class UpdatedEnumerableItem<TCurrent, TOriginal>
    {
        public TCurrent Current { get; }

        public TOriginal Original { get; }

        public UpdatedEnumerableItem(TCurrent current, TOriginal original)
        {
            this.Current = current;
            this.Original = original;
        }
    }
}
