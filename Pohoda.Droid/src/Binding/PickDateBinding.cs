/*
 * Two-way binding that turns an ImageButton into a date picker trigger: a click opens a material
 * date picker dialog set to the last known value, or to today when there is none. The chosen date
 * is then pushed back to the source. SetValueImpl and the picker callback both update
 * currentValue, so the next dialog opens on the latest date from either side.
 */
using System;
using Android.App;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Binding.Bindings.Target;
using Pohoda.Droid.Helpers;
using ServiceStack.Text;

namespace Pohoda.Droid.Binding;

public class PickDateBinding : MvxConvertingTargetBinding<ImageButton, DateTime?>
{
    public const string PickDate = "PickDate";

    /// <summary>
    /// Blocks a second dialog on repeated taps; it is cleared only when the dialog is dismissed.
    /// </summary>
    private bool isPickerShown;

    private DateTime? currentValue;

    private readonly ImageButton targetImageButton;

    public override MvxBindingMode DefaultMode => MvxBindingMode.TwoWay;

    public PickDateBinding(ImageButton target)
        : base(target)
    {
        targetImageButton = target;

        target.Click += TargetOnClick;
    }

    private void TargetOnClick(object sender, EventArgs e)
    {
        if (isPickerShown)
        {
            return;
        }

        isPickerShown = true;

        var currentDate = currentValue ?? DateTime.Today;

        var dialog = MaterialHelper.GetDatePicker(targetImageButton.Context, PickDateCallback, currentDate.Year, currentDate.Month, currentDate.Day);        

        dialog.ShowEvent += (_, _) =>
        {
            // Applied once the dialog is shown, this fixes the earliest selectable day in Unix
            // milliseconds.
            dialog.DatePicker.MinDate = new DateTime(2015, 01, 01).ToUnixTimeMs();
        };

        dialog.DismissEvent += (_, _) =>
        {
            isPickerShown = false;
        };

        dialog.Show();
    }

    private void PickDateCallback(object sender, DatePickerDialog.DateSetEventArgs e)
    {
        // Pushes the picked date to the source and keeps it, so the next click reopens on that
        // date.
        FireValueChanged(e.Date);
        this.currentValue = e.Date;
    }

    protected override void SetValueImpl(ImageButton target, DateTime? value)
    {
        currentValue = value;
    }
}
