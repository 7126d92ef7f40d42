/*
 * Plain holder of a company's Guid, name and nullable deletion date, without logic.
 */
using System;

namespace Pohoda.Core.DataModels
{
    public class CompanyGridRowDto
    {
        public Guid Guid { get; set; }

        public string CompanyName { get; set; }

        public DateTime? DeletedDate { get; set; }
    }
}
