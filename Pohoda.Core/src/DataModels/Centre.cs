/*
 * Holds a syncable centre record with a required code and name, an optional establishment link and
 * a long optional note; ToString returns Code.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pohoda.Core.DataModels
{
    public class Centre : PhSyncableEntityBase
    {
        [StringLength(10)]
        [Required]
        public string Code { get; set ; }

        [StringLength(24)]
        [Required]
        public string Name { get; set; }

        public Guid? EstablishmentGuid { get; set; }

        [StringLength(33556, MinimumLength =0)]
        public string Note { get; set ; }

        public override string ToString()
        {
            return Code;
        }
    }
}
