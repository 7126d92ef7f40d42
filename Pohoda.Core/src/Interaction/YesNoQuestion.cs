/*
 * Describes a yes/no prompt with question text, button texts and an action for each answer.
 */
using System;

namespace Pohoda.Core.Interaction
{
    public class YesNoQuestion
    {
        public Action PositiveAction { get; set; }

        public Action NegativeAction { get; set; }

        public string QuestionText { get; set; }

        public string PositiveButtonText { get; set; }

        public string NegativeButtonText { get; set; }

        public YesNoQuestion()
        {
            // Both actions start as no-op delegates, so invoking either one does nothing until a
            // caller replaces it.
            PositiveAction = () => { };
            NegativeAction = () => { };
        }
    }
}
