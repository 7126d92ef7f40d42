// Stand-in for MvvmCross.Platforms.Android.Binding's property names for fluent bindings
// (v => v.BindText(), BindChecked, BindClick, BindDrawableId, BindVisible, BindMargin...) and the Android
// target bindings behind the ones that are no plain property: Click runs a command (the view enabled as the
// command can run), DrawableId sets an image resource, Visible shows or hides (gone) the view, a margin
// is set in dp.
using System;
using System.Windows.Input;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace MvvmCross.Platforms.Android.Binding
{
    public static class MvxAndroidPropertyBinding
    {
        public const string TextView_Text = "Text";
        public const string CompoundButton_Checked = "Checked";
        public const string View_Click = "Click";
        public const string ImageView_DrawableId = "DrawableId";
        public const string View_Visible = "Visible";
        public const string View_MarginBottom = "MarginBottom";
        public const string View_MarginLeft = "MarginLeft";
        public const string View_MarginRight = "MarginRight";
        public const string View_MarginTop = "MarginTop";

        public static string BindText(this TextView textView) => TextView_Text;
        public static string BindChecked(this CompoundButton compoundButton) => CompoundButton_Checked;
        public static string BindClick(this View view) => View_Click;
        public static string BindDrawableId(this ImageView imageView) => ImageView_DrawableId;
        public static string BindVisible(this View view) => View_Visible;
        public static string BindMarginBottom(this View view) => View_MarginBottom;
        public static string BindMarginLeft(this View view) => View_MarginLeft;
        public static string BindMarginRight(this View view) => View_MarginRight;
        public static string BindMarginTop(this View view) => View_MarginTop;
    }
}

namespace MvvmCross.Platforms.Android.Binding.Target
{
    public class MvxViewClickBinding : MvxAndroidTargetBinding<View, ICommand>
    {
        ICommand command;

        public MvxViewClickBinding(View view) : base(view) { view.Click += OnClick; }

        protected override void SetValueImpl(View target, ICommand value)
        {
            if (command != null)
                command.CanExecuteChanged -= OnCanExecuteChanged;
            command = value;
            // The CanExecuteChanged handler is held strongly and dropped only when another command
            // is set or on dispose. MvvmCross's click binding subscribes weakly.
            if (command != null)
                command.CanExecuteChanged += OnCanExecuteChanged;
            OnCanExecuteChanged(null, EventArgs.Empty);
        }

        void OnCanExecuteChanged(object sender, EventArgs e)
        {
            if (Target != null)
                Target.Enabled = command == null || command.CanExecute(null);
        }

        void OnClick(object sender, EventArgs e)
        {
            if (command != null && command.CanExecute(null))
                command.Execute(null);
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                if (Target != null)
                    Target.Click -= OnClick;
                if (command != null)
                    command.CanExecuteChanged -= OnCanExecuteChanged;
            }
            base.Dispose(isDisposing);
        }
    }

    public class MvxImageViewDrawableIdBinding : MvxAndroidTargetBinding<ImageView, int>
    {
        public MvxImageViewDrawableIdBinding(ImageView view) : base(view) { }

        protected override void SetValueImpl(ImageView target, int value) => target.SetImageResource(value);
    }

    public class MvxViewVisibleBinding : MvxAndroidTargetBinding<View, bool>
    {
        public MvxViewVisibleBinding(View view) : base(view) { }

        protected override void SetValueImpl(View target, bool value) => target.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
    }

    public class MvxViewMarginTargetBinding : MvxAndroidTargetBinding<View, float>
    {
        readonly string side;

        public MvxViewMarginTargetBinding(View view, string side) : base(view) { this.side = side; }

        protected override void SetValueImpl(View target, float value)
        {
            var margins = target.LayoutParameters as ViewGroup.MarginLayoutParams ?? new ViewGroup.MarginLayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            var pixels = (int)Math.Round(value * target.Resources.DisplayMetrics.Density);
            switch (side)
            {
                case MvvmCross.Platforms.Android.Binding.MvxAndroidPropertyBinding.View_MarginBottom: margins.BottomMargin = pixels; break;
                case MvvmCross.Platforms.Android.Binding.MvxAndroidPropertyBinding.View_MarginLeft: margins.LeftMargin = pixels; break;
                case MvvmCross.Platforms.Android.Binding.MvxAndroidPropertyBinding.View_MarginRight: margins.RightMargin = pixels; break;
                default: margins.TopMargin = pixels; break;
            }
            target.LayoutParameters = margins;
        }
    }
}
