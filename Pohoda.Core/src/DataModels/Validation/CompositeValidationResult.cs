/*
 * A validation result that carries its own message plus a list of nested results. The member names
 * of nested results are rewritten as dotted paths under the member being validated.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Pohoda.Core.DataModels.Validation
{
	public class CompositeValidationResult : ValidationResult
	{
		public IEnumerable<ValidationResult> Results => results;

		private readonly List<ValidationResult> results = new();

		public CompositeValidationResult(string errorMessage) : base(errorMessage)
		{ }

		public CompositeValidationResult(string errorMessage, IEnumerable<string> memberNames) : base(errorMessage, memberNames)
		{ }

		protected CompositeValidationResult(ValidationResult validationResult) : base(validationResult)
		{ }

		public void AddResult(ValidationResult validationResult, ValidationContext validationContext)
		{
			// Each nested member name gets the current member as its prefix, so member Address
			// with nested Street becomes Address.Street. The message is copied and the original
			// result object is not kept.
			var result = new ValidationResult(validationResult.ErrorMessage, validationResult.MemberNames.Select(x => validationContext.MemberName + "." + x).ToList());
			this.results.Add(result);
		}
	}
}
