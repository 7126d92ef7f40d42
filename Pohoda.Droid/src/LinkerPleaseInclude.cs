/*
 * Keeps members that bindings and MvvmCross reach only by reflection from being stripped by the
 * Xamarin linker. Each method takes one framework type and reads, writes or subscribes to the
 * properties, events and constructors that bindings use, so the compiled assembly holds static
 * references to them. The bodies matter only as references, not for what they would do if run.
 */
using Android.Content.Res;
using Android.Runtime;
using Android.Telephony;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Widget;
using AndroidX.Fragment.App;
using Google.Android.Material.TextField;
using MvvmCross.Binding.BindingContext;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Input;

namespace Pohoda.Droid
{
    /// <summary>
    /// Preserve(AllMembers = true) keeps this class and every Include method through linking, and
    /// those methods in turn keep the members they touch.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class LinkerPleaseInclude
    {
        public void Include(Button button)
        {
            // Subscribing to Click keeps the event's add accessor, and the self-assignment keeps
            // both the Text getter and setter.
            button.Click += (s, e) => { button.Text = button.Text ?? ""; };
        }

        public void Include(CheckBox checkBox)
        {
            // Toggling Checked inside the handler references the getter and setter together with
            // the CheckedChange event.
            checkBox.CheckedChange += (sender, args) => { checkBox.Checked = !checkBox.Checked; };
        }

        public void Include(Switch @switch)
        {
            @switch.CheckedChange += (sender, args) => { @switch.Checked = !@switch.Checked; };
        }

        public void Include(View view)
        {
            // Both Click and LongClick are subscribed, so either event can be a binding target.
            view.Click += (s, e) => { view.ContentDescription = view.ContentDescription ?? ""; };

            view.LongClick += (s, e) => { view.ContentDescription = view.ContentDescription ?? ""; };
        }

        public void Include(NestedScrollView view)
        {
            view.Click += (s, e) => { view.ContentDescription = view.ContentDescription ?? ""; };
        }

        public void Include(TextView text)
        {
            // The text-changed event, Hint, Error and Typeface are all touched because any of them
            // may be bound from a layout.
            text.AfterTextChanged += (sender, args) => { text.Text = text.Text ?? ""; };

            text.Hint = text.Hint ?? "";
            text.Error = text.Error ?? "";
            // Assigning Typeface to itself references both accessors without any real change.
            text.Typeface = text.Typeface;
        }

        public void Include(TextInputEditText text)
        {
            // Repeats the TextView references through the Material text input type.
            text.AfterTextChanged += (sender, args) => { text.Text = text.Text ?? ""; };

            text.Hint = text.Hint ?? "";
            text.Error = text.Error ?? "";
            text.Typeface = text.Typeface;
        }

        public void Include(CheckedTextView text)
        {
            // Only text and hint members are kept for this view type.
            text.AfterTextChanged += (sender, args) => { text.Text = text.Text ?? ""; };

            text.Hint = text.Hint ?? "";
        }

        public void Include(CompoundButton cb)
        {
            cb.CheckedChange += (sender, args) => { cb.Checked = !cb.Checked; };
        }

        public void Include(SeekBar sb)
        {
            // Reading Progress and adding one references both accessors of Progress.
            sb.ProgressChanged += (sender, args) => { sb.Progress = sb.Progress + 1; };
        }

        public void Include(RadioGroup radioGroup)
        {
            // Reading args.CheckedId also keeps that event-args property.
            radioGroup.CheckedChange += (sender, args) => { radioGroup.Check(args.CheckedId); };
        }

        public void Include(RadioButton radioButton)
        {
            radioButton.CheckedChange += (sender, args) => { radioButton.Checked = args.IsChecked; };
        }

        public void Include(RatingBar ratingBar)
        {
            // Adding zero reads and writes Rating so both accessors remain.
            ratingBar.RatingBarChange += (sender, args) => { ratingBar.Rating = 0 + ratingBar.Rating; };
        }

        public void Include(Android.App.Activity act)
        {
            // Keeps the Activity Title getter and setter.
            act.Title = act.Title ?? "";
        }

        public void Include(INotifyCollectionChanged changed)
        {
            changed.CollectionChanged += (s, e) =>
            {
                // Formatting every event-args property into a string references all five of them,
                // so collection bindings can still read them.
                var fake = string.Format("{0}{1}{2}{3}{4}", e.Action, e.NewItems, e.NewStartingIndex, e.OldItems, e.OldStartingIndex);
            };
        }

        public void Include(ICommand command)
        {
            command.CanExecuteChanged += (s, e) =>
            {
                // CanExecute and Execute are the two members a command binding calls.
                if (command.CanExecute(null)) command.Execute(null);
            };
        }

        public void Include(MvxPropertyInjector injector)
        {
            // Creating the injector keeps its parameterless constructor.
            injector = new MvxPropertyInjector();
        }

        public void Include(INotifyPropertyChanged changed)
        {
            changed.PropertyChanged += (sender, e) =>
            {
                // Reading PropertyName keeps that event-args getter.
                var test = e.PropertyName;
            };
        }

        public void Include(MvxTaskBasedBindingContext context)
        {
            context.Dispose();
            // Keeps the parameterless constructor as well as Dispose.
            var context2 = new MvxTaskBasedBindingContext();
            context2.Dispose();
        }

        public void Include(MvxNavigationService service, IMvxViewModelLoader loader, IMvxViewDispatcher dispatcher)
        {
            // Keeps the navigation service constructor that takes a loader, a dispatcher and the
            // IoC provider.
            service = new MvxNavigationService(loader, dispatcher, MvvmCross.Mvx.IoCProvider);
        }

        public void Include(ConsoleColor color)
        {
            // Console write calls, the ForegroundColor getter and setter, and each listed colour
            // value are referenced.
            Console.Write("");
            Console.WriteLine("");
            color = Console.ForegroundColor;
            Console.ForegroundColor = ConsoleColor.Red;
            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.ForegroundColor = ConsoleColor.Magenta;
            Console.ForegroundColor = ConsoleColor.White;
            Console.ForegroundColor = ConsoleColor.Gray;
            Console.ForegroundColor = ConsoleColor.DarkGray;
        }
    }
}
