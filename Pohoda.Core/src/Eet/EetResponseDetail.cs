/*
 * Value object for one EET response entry, an error or a warning, with equality based on its code
 * and message.
 */
namespace Pohoda.Core.Eet
{
    public class EetResponseDetail
    {
        public int Code { get; set; }
        public string Message { get; set; }

        public EetResponseDetail()
        {
        }

        public EetResponseDetail(int code, string message)
        {
            Code = code;
            Message = message;
        }

        /// <summary>
        /// Ordinal string comparison, and null messages compare equal to each other.
        /// </summary>
        protected bool Equals(EetResponseDetail other)
        {
            return Code == other.Code && string.Equals(Message, other.Message);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Exact runtime type must match, so an instance of a derived class never equals a base
            // instance.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((EetResponseDetail) obj);
        }

        public override int GetHashCode()
        {
            // The multiply may overflow. Unchecked lets it wrap instead of throwing.
            unchecked
            {
                return (Code * 397) ^ (Message != null ? Message.GetHashCode() : 0);
            }
        }
    }
}
