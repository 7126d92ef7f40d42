/*
 * Pairs one test input with its computed codes. The row is OK only while its duplicity list is
 * empty.
 */
using System.Collections.Generic;
using System.Linq;
using Velsara.Eet.Models;

namespace Pohoda.Core.Eet.Testing.Models
{
    public class EetSignatureTestResultRow
    {
        public TaxPayerSignatureCodeItems SourceData { get; set; }
        public SaleIntegrityCodes ComputedSaleIntegrityCodes { get; set; }
        public bool IsOk => !DuplicityDescriptions.Any();
        public List<string> DuplicityDescriptions { get; set; }

        public void AddDuplicity(string duplicityDescription)
        {
            // Skipping repeats keeps each kind listed once, even when several rows match.
            if (DuplicityDescriptions.Contains(duplicityDescription))
            {
                return;
            }

            DuplicityDescriptions.Add(duplicityDescription);
        }
    }
}
