/*
 * Describes a business establishment as a syncable entity with a required code and name and
 * optional address and contact fields, each capped in length by data-annotation attributes.
 */
using System.ComponentModel.DataAnnotations;


namespace Pohoda.Core.DataModels;

public class Establishment : PhSyncableEntityBase
{
    #region Properties

    /// <summary>
    /// Required rejects null, empty and whitespace-only strings by default.
    /// </summary>
    [Required]
    [StringLength(10)]
    public string Code { get; set; }

    [Required]
    [StringLength(24)]
    public string Name { get; set; }

    [StringLength(64)]
    public string Street { get; set; }

    [StringLength(15)]
    public string ZIP { get; set; }

    [StringLength(45)]
    public string City { get; set; }

    [StringLength(255)]
    public string Email { get; set; }

    [StringLength(40)]
    public string Phone { get; set; }

    [StringLength(24)]
    public string MobilePhone { get; set; }

    [StringLength(24)]
    public string Fax { get; set; }

    /// <summary>
    /// With a minimum of 0, an empty note passes, and only text longer than 33556 characters fails.
    /// </summary>
    [StringLength(33556, MinimumLength = 0)]
    public string Note { get; set; }

    #endregion
}
