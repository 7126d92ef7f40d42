/*
 * Arguments for a choice dialog: an optional title and message, the selectable choices, whether
 * the dialog can be cancelled, and slots for the selected choice. The static factories fill the
 * title, the message or both, together with the choices. isCancellable defaults to true, and any
 * member not passed stays null.
 */
using System;
using System.Collections.Generic;

namespace Pohoda.Core.Services.Dialogs.ChoiceDialogService
{
   public static class ChoiceDialogArgs
   {
      public static ChoiceDialogArgs<TValue> CreateWithTitle<TValue>(string title, IEnumerable<ChoiceDialogItem<TValue>> choices, bool isCancellable = true)
      {
         return new ChoiceDialogArgs<TValue>()
         {
            Title = title,
            Choices = choices,
            IsCancellable = isCancellable
         };
      }

      public static ChoiceDialogArgs<TValue> CreateWithMessage<TValue>(string message, IEnumerable<ChoiceDialogItem<TValue>> choices, bool isCancellable = true)
      {
         return new ChoiceDialogArgs<TValue>()
         {
            Message = message,
            Choices = choices,
            IsCancellable = isCancellable
         };
      }

      public static ChoiceDialogArgs<TValue> CreateWithTitleAndMessage<TValue>(string title, string message, IEnumerable<ChoiceDialogItem<TValue>> choices, bool isCancellable = true)
      {
         return new ChoiceDialogArgs<TValue>()
         {
            Title = title,
            Message = message,
            Choices = choices,
            IsCancellable = isCancellable
         };
      }
   }

   public class ChoiceDialogArgs<TValue> : DialogArgsBase
   {
      public string Title { get; set; }

      public string Message { get; set; }

      public bool IsCancellable { get; set; }

      public IEnumerable<ChoiceDialogItem<TValue>> Choices { get; set; }

      /// <summary>
      /// None of the factories sets this, so it holds the default of TValue until assigned.
      /// </summary>
      public TValue SelectedChoice { get; set; }

      /// <summary>
      /// Also left null by the factories.
      /// </summary>
      public Action SelectedChoiceAction { get; set; }
   }
}
