/*
 * Holds a company's identity and contact fields as plain auto-properties keyed by the inherited
 * Guid, with no change notifications. The attributes only declare limits. Every StringLength sets
 * MinimumLength 0, so empty and null strings pass and only overlong text fails. PayerType is
 * checked by RangeEnum against PayerTypeEnum.
 */
using System.ComponentModel.DataAnnotations;
using Velsara.Common.Attributes;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Validation.Common;

namespace Pohoda.Core.DataModels
{
    public class CompanySettings : DataMemberWithGuid
    {
		[RangeEnum(typeof(PayerTypeEnum))]
		public PayerTypeEnum PayerType { get; set; }

        /// <summary>
        /// A bare int with no validation attribute.
        /// </summary>
        public int AccountancyType { get; set; }

        [StringLength(15, MinimumLength = 0)]
        public string IC { get; set; }

		[StringLength(18, MinimumLength = 0)]
		public string DIC { get; set; }
        
        [StringLength(255, MinimumLength = 0)]
        public string CompanyName { get; set; }

		[StringLength(64, MinimumLength = 0)] 
        public string Street { get; set; }

	    [StringLength(15, MinimumLength = 0)]
        public string ZIP { get; set; }
		
		[StringLength(45, MinimumLength = 0)] 
        public string City { get; set; }

		[StringLength(2, MinimumLength = 0)] 
        public string Country { get; set; }

		[StringLength(40, MinimumLength = 0)] 
        public string Phone { get; set; }

		[StringLength(24, MinimumLength = 0)] 
        public string MobilePhone { get; set; }

	    [StringLength(98, MinimumLength = 0)] 
        public string Email { get; set; }

	    [StringLength(98, MinimumLength = 0)] 
        public string Web { get; set; } 
      
    }
}
