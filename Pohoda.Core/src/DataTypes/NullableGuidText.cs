/*
 * Pairs an optional Guid with display text for lists; ToString shows the text, while equality and
 * hashing use the Guid alone.
 */
namespace Pohoda.Core.DataTypes
{
    public class NullableGuidText
    {
        public NullableGuidText(System.Guid? guid, string text)
        {
            Text = text;
            Guid = guid;
        }

        public System.Guid? Guid { get; }

        public string Text { get; set; }

        public override string ToString()
        {
            return Text;
        }

        public override bool Equals(object obj)
        {
            var other = obj as NullableGuidText;

            if (other == null)
            {
                return false;
            }

            // Text is ignored: two instances with null Guids are equal even with texts "A" and
            // "B", and an instance with a null Guid never equals one with a set Guid.
            if (other.Guid != null && Guid != null)
            {
                return other.Guid.Value.Equals(Guid.Value);
            }

            return other.Guid == null && Guid == null;
        }

        public override int GetHashCode()
        {
            return Guid?.GetHashCode() ?? 0;
        }
    }
}
