/*
 * Pairs a display title with a value and an optional action for choice dialogs; the factory
 * overload without an action stores null.
 */
using System;

namespace Pohoda.Core.Services.Dialogs.ChoiceDialogService
{
   public static class ChoiceDialogItem
   {
      public static ChoiceDialogItem<TValue> Create<TValue>(string title, TValue value)
      {
         return Create<TValue>(title, value, null);
      }

      public static ChoiceDialogItem<TValue> Create<TValue>(string title, TValue value, Action action)
      {
         return new ChoiceDialogItem<TValue>()
         {
            Title = title,
            Value = value,
            Action = action
         };
      }
   }

   public class ChoiceDialogItem<TValue>
   {
      public string Title { get; set; }

      public TValue Value { get; set; }

      /// <summary>
      /// Null when the item was created without an action.
      /// </summary>
      public Action Action { get; set; }
   }
}
