/*
 * Syncable activity record with a required short code and name and an optional long note; ToString
 * returns the code, so lists display it.
 */
namespace Pohoda.Core.DataModels
{
    using System.ComponentModel.DataAnnotations;

    public class Activity : PhSyncableEntityBase
    {
        [StringLength(10)]
        [Required]
        public string Code { get; set; }

        [StringLength(24)]
        [Required]
        public string Name { get; set; }

        [StringLength(33556, MinimumLength = 0)]
        public string Note { get; set; }

        public override string ToString()
        {
            return Code;
        }
    }
}
