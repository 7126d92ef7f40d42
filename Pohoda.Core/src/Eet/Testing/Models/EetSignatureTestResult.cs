/*
 * Collects the test rows. GetDuplicityCount counts flagged rows, not matching pairs, so two equal
 * signatures give 2.
 */
using System.Collections.Generic;
using System.Linq;

namespace Pohoda.Core.Eet.Testing.Models
{
    public class EetSignatureTestResult
    {
        public bool IsOk { get; set; }
        public List<EetSignatureTestResultRow> ResultRows { get; set; }

        public int GetDuplicityCount()
        {
            return ResultRows.Count(r => !r.IsOk);
        }
    }
}
