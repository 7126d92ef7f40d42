/*
 * Messenger message carrying validation results and the entity type they were produced for.
 */
using MvvmCross.Plugin.Messenger;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pohoda.Core.Messenger
{
    public class ValidationResultErrorMessage : MvxMessage
    {
        public Type EntityType { get; }

        public List<ValidationResult> ValidationResults { get; } = new List<ValidationResult>();

        public ValidationResultErrorMessage(object sender, IEnumerable<ValidationResult> validationResults, Type entityType)
            : base(sender)
        {
            EntityType = entityType;
            // The results are copied into the message's own list, which the field initializer
            // creates before this constructor body runs.
            ValidationResults.AddRange(validationResults);

        }
    }
}
