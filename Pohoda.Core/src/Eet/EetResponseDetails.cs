/*
 * Holds the outcome of an EET response as an optional error and a list of warnings, with value
 * equality. SetStatusWithErrorCode builds it with a single error, and the merge note compares two
 * of these to decide whether to list warnings and errors.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Pohoda.Core.Eet
{
    public class EetResponseDetails
    {
        public EetResponseDetail Error { get; set; }

        public List<EetResponseDetail> Warnings { get; set; }
        
        /// <summary>
        /// Starts with an empty warning list, and the error-only constructor chains here to get it
        /// too.
        /// </summary>
        public EetResponseDetails()
        {
            Warnings = new List<EetResponseDetail>();
        }

        public EetResponseDetails(EetResponseDetail error) : this()
        {
            Error = error;
        }

        /// <summary>
        /// Stores the caller's list reference itself, and Error stays null.
        /// </summary>
        public EetResponseDetails(List<EetResponseDetail> warnings)
        {
            Warnings = warnings;
        }

        public EetResponseDetails(EetResponseDetail error, List<EetResponseDetail> warnings)
        {
            Error = error;
            Warnings = warnings;
        }

        protected bool Equals(EetResponseDetails other)
        {
            // Object.Equals handles a null Error on either side. Warnings must match in count and
            // pairwise in order, so the same warnings in a different order are unequal.
            if (Equals(Error, other.Error) && Warnings.Count == other.Warnings.Count)
            {
                return Warnings.Zip(other.Warnings, (w1, w2) => w1.Equals(w2)).All(b => b);
            }

            return false;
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
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((EetResponseDetails)obj);
        }

        public override int GetHashCode()
        {
            int hash = (Error != null ? Error.GetHashCode() : 0);
            int warningHash = 0;
            // Warning hashes are combined by XOR, so order does not affect the hash. Two identical
            // warnings cancel out to 0.
            Warnings?.ForEach(w => warningHash ^= w.GetHashCode() * 397);

            unchecked
            {
                return (hash * 397) ^ warningHash;
            }
        }
    }
}
