/*
 * Describes one dialog button: its caption, an optional click action, and a message duration that
 * defaults to Long.
 */
using Pohoda.Core.Helpers;

namespace Pohoda.Core.Services
{
    /// <summary>
    /// This holds a description to the dialog's action buttons
    /// </summary>
    public class DialogChoice
    {
        public string ButtonText { get; set; }

        public AlertMessageEventArgs.MessageLength Duration { get; set; }

        /// <summary>
        /// Called when the button is clicked
        /// </summary>
        public System.Action ButtonAction { get; set; }

        public DialogChoice()
        {
            Duration = AlertMessageEventArgs.MessageLength.Long;
        }

        /// <summary>
        /// Chains to the parameterless constructor, then overwrites Duration with the argument,
        /// which itself defaults to Long.
        /// </summary>
        public DialogChoice(string buttonText, System.Action buttonAction, AlertMessageEventArgs.MessageLength duration = AlertMessageEventArgs.MessageLength.Long) : this()
        {
            ButtonText = buttonText;
            ButtonAction = buttonAction;
            Duration = duration;
        }

        /// <summary>
        /// Sets only the caption, so ButtonAction stays null and Duration stays Long. CreateOk and
        /// CreateCancel pass localized captions.
        /// </summary>
        public static DialogChoice Create(string buttonText)
        {
            return new DialogChoice { ButtonText = buttonText };
        }

        public static DialogChoice CreateOk()
        {
            return Create(SharedStrings.DialogOkButton);
        }

        public static DialogChoice CreateCancel()
        {
            return Create(SharedStrings.DialogCancelButton);
        }
    }
}
