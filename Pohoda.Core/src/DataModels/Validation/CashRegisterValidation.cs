/*
 * Checks the cash register chosen on an accountable document against the registers held in
 * App.Session. Documents that need no register, or that have PhSyncDate set, are not checked.
 * Otherwise a register counts only if it is offered and has either no cancellation date or one
 * whose date is after the document's date.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Pohoda.Core.Constants;
using Pohoda.Core.Extensions;
using Velsara.Common.Util;
using Pohoda.Core;

namespace Pohoda.Core.DataModels.Validation
{

	public class CashRegisterValidation : System.ComponentModel.DataAnnotations.ValidationAttribute
	{

		protected override System.ComponentModel.DataAnnotations.ValidationResult IsValid(object value, System.ComponentModel.DataAnnotations.ValidationContext validationContext)
		{
			if (validationContext == null)
			{
				return ValidationResult.Success;
			}
			object instance = validationContext.ObjectInstance;
			if (!(instance is IAccountableDocument doc))
			{
				return System.ComponentModel.DataAnnotations.ValidationResult.Success;
			}
			if (!doc.IsCashRegisterRequired())
			{
				return System.ComponentModel.DataAnnotations.ValidationResult.Success;
			}
			if (doc.PhSyncDate is not null)
			{
				return ValidationResult.Success;
			}
			IEnumerable<string> memberNames = Enumerables.Create(validationContext.MemberName);
			// A missing register is an error only while at least one usable register exists; when
			// none is usable, a document without a register passes.
			if (!doc.CashRegisterGuid.HasValue && App.Session.CashRegisters.Any(x => x.IsOffered && (!x.CancelationDate.HasValue || x.CancelationDate.Value.Date > doc.Date)))
			{
				return new System.ComponentModel.DataAnnotations.ValidationResult(SharedStrings.DocErrorNoCashRegister, memberNames);
			}
			// A chosen register must itself be usable, so one cancelled on the document's own day
			// fails because its cancellation date is not after the document date.
			if (doc.CashRegisterGuid.HasValue && !App.Session.CashRegisters.Any(x =>
			{
				if (x.IsOffered == true)
				{
					if(x.Guid == doc.CashRegisterGuid.Value)
					{
						return !x.CancelationDate.HasValue || x.CancelationDate.Value.Date > doc.Date;
					}
				}
				return false;
			}))
			{
				return new System.ComponentModel.DataAnnotations.ValidationResult(SharedStrings.DocErrorNoCashRegister, memberNames);
			}
			return System.ComponentModel.DataAnnotations.ValidationResult.Success;
		}

	}
}
