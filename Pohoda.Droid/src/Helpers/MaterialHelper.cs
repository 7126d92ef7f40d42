/*
 * Creates the app's snackbars and styled dialog builders and date pickers. A static field
 * remembers the last snackbar shown by ShowSnackBar, so each new one dismisses the previous one
 * first and HideSnackBar can dismiss it from anywhere. The Google Play snackbar is not recorded
 * there, so HideSnackBar and later ShowSnackBar calls leave it on screen.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Text;
using Google.Android.Material.Dialog;
using Google.Android.Material.Snackbar;
using Pohoda.Core.Helpers;
using CoreSharedStrings = Pohoda.Core.SharedStrings;

namespace Pohoda.Droid.Helpers
{
    public class MaterialHelper
    {
        // global snackbar just used to detect, if previous snackbar is not showing
        private static Snackbar lastSnack;

        /// <summary>
        /// Show SnackBar loaded parameters from AlertMessageEventArgs class
        /// </summary>
        /// <param name="context"></param>
        /// <param name="message"></param>
        /// <param name="root"></param>
        public static void ShowSnackBar(Context context, AlertMessageEventArgs message, View root)
        {
            // Missing arguments or a blank message return silently without touching any snackbar
            // already shown.
            if (message is null || root == null || context == null || string.IsNullOrWhiteSpace(message.Message))
            {
                return;
            }

            // Long maps to Snackbar's long duration, and unknown values do too.
            int length = message.Duration switch
            {
                AlertMessageEventArgs.MessageLength.Short => Snackbar.LengthShort,
                AlertMessageEventArgs.MessageLength.Long => Snackbar.LengthLong,
                AlertMessageEventArgs.MessageLength.Infinite => Snackbar.LengthIndefinite,
                _ => Snackbar.LengthLong,
            };

            // The previous snackbar is dismissed first, so at most one snackbar from this method
            // is visible at a time.
            HideSnackBar();
            Snackbar snack = Snackbar.Make(root, message.Message, length);
            // Styling the text view is best effort. Any exception is swallowed and the snackbar is
            // still shown with default text styling.
            try
            {
                var snackBarView = snack.View;
                if (snackBarView != null)
                {
                    var snackBarTextView = snackBarView.FindViewById<TextView>(Resource.Id.snackbar_text);
                    if (snackBarTextView != null)
                    {
                        var textColor = ContextCompat.GetColor(context, Resource.Color.sbcolor);
                        Color color = new Color(textColor);
                        snackBarTextView.SetTextColor(color);
                        // Long messages wrap to at most four lines.
                        snackBarTextView.SetMaxLines(4);
                    }
                }
            }
            catch (System.Exception)
            {
            }
            // An action button is added only when both a label and a click callback are present;
            // either one alone is ignored.
            if (!string.IsNullOrWhiteSpace(message.ButtonMessage) && message.ButtonClickAction != null)
            {
                snack.SetAction(message.ButtonMessage, new System.Action<View>((view) =>
                {
                    message.ButtonClickAction();
                }));
            }
            // Recorded before Show so HideSnackBar can dismiss this snackbar on the next call.
            lastSnack = snack;

            snack.Show();
        }

        /// <summary>
        /// Shows GooglePlay Showcase Snackbar
        /// </summary>
        /// <param name="context"></param>
        /// <param name="message"></param>
        /// <param name="root"></param>
        /// <param name="clickHandler"></param>
        public static void ShowGooglePlaySnack(Context context, string message, View root, System.Action<View> clickHandler)
        {
            // Indefinite length keeps this snackbar up until its action is used or it is
            // dismissed. It is not stored in lastSnack, so HideSnackBar does not affect it.
            Snackbar snack = Snackbar.Make(root, message, Snackbar.LengthIndefinite); //indefinited
            snack.SetAction(CoreSharedStrings.SyncMessageNotSupportedVersion, clickHandler);
            try
            {
                var snackBarView = snack.View;
                if (snackBarView != null)
                {
                    var snackBarTextView = snackBarView.FindViewById<TextView>(Resource.Id.snackbar_text);
                    if (snackBarTextView != null)
                    {
                        var textColor = ContextCompat.GetColor(context, Resource.Color.sbcolor);
                        Color color = new Color(textColor);
                        snackBarTextView.SetTextColor(color);
                    }
                }
            }
            catch (System.Exception)
            {

            }
            snack.Show();
        }

        /// <summary>
        /// Get material dialog bulder
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static AndroidX.AppCompat.App.AlertDialog.Builder GetDialogBuilder(Context context)
        {
            // Every dialog from DialogHelper comes from this builder, so all of them use the
            // DialogStyle theme.
            return new AndroidX.AppCompat.App.AlertDialog.Builder(context, Resource.Style.DialogStyle);
        }

        public static DatePickerDialog GetDatePicker(Context context, System.EventHandler<DatePickerDialog.DateSetEventArgs> callback, int year, int month, int day)
        {
            // Callers pass a 1-based month, while DatePickerDialog expects months counted from 0.
            // For example, month 3 is passed on as 2.
            return new DatePickerDialog(context, Resource.Style.DialogStyle, callback, year, month - 1, day);
        }

        /// <summary>
        /// Hides the last snackbar if there is one
        /// </summary>
        public static void HideSnackBar()
        {
            // Only a snackbar that is still on screen is dismissed; one that has already timed out
            // is left alone.
            if (lastSnack != null && lastSnack.IsShown)
            {
                lastSnack.Dismiss();
            }
        }
    }
}
