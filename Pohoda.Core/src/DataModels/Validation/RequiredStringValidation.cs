/*
 * Required check that can be switched off: when IsNullAllowed is set, every value passes;
 * otherwise the rules of RequiredAttribute apply.
 */
using System.ComponentModel.DataAnnotations;

namespace Pohoda.Core.DataModels.Validation
{
    [System.AttributeUsage(System.AttributeTargets.Property, Inherited = false)]    public class RequiredStringValidation : RequiredAttribute
    {
        public bool IsNullAllowed { get; set; }

        public override bool IsValid(object value)
        {
            return IsNullAllowed || base.IsValid(value);
        }
    }
}
