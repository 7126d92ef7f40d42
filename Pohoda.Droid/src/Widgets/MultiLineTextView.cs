/*
 * An AppCompatEditText whose input rules come from custom XML attributes or properties and are
 * applied as Android input filters. Emoji are always blocked, and optional filters restrict input
 * to alphanumerics, block new lines, cap the length, cap decimal places and, on Samsung devices,
 * replace dots with commas. The view can also restore the cursor when the whole text is replaced,
 * shows its own error icon, and changes the keyboard's enter action when new lines are off.
 * Initialize builds the filter list once from the values present at construction, and the
 * IsAlphanumeric and MaximumLength setters later edit that list in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views.InputMethods;
using AndroidX.AppCompat.Widget;
using Pohoda.Droid.InputFilters;
using Pohoda.Core.Util;

namespace Pohoda.Droid.Widgets
{
	[Register("pohoda.droid.widgets.MultiLineTextView")]
	public class MultiLineTextView : AppCompatEditText
	{
		private InputFilterLengthFilter maxLengthInputFilter;
		private AlphanumericCharsInputFilter alphanumericCharsInputFilter;
		private bool isAlphanumeric;
		private int maximumLength;
		private int previousCursorPosition;
		/// <summary>
		/// The list the property setters and Initialize hand to SetFilters as a whole, so it
		/// replaces whatever filters the view had.
		/// </summary>
		private List<IInputFilter> inputFilters = new List<IInputFilter>();

		public bool IsNewLineEnabled { get; set; }

		/// <summary>The error shown on the field goes as soon as its text is changed.</summary>
		public void EnableClearErrorOnTextChange() => TextChanged += (sender, e) => Error = null;

		public bool IsAlphanumeric
		{
			get => isAlphanumeric;
			set
			{
				isAlphanumeric = value;

				// The old filter is removed before a new one is added, so toggling the property
				// never leaves two alphanumeric filters.
				if (alphanumericCharsInputFilter != null)
				{
					inputFilters.Remove(alphanumericCharsInputFilter);
				}

				if (value)
				{
					alphanumericCharsInputFilter = new AlphanumericCharsInputFilter();
					inputFilters.Add(alphanumericCharsInputFilter);
				}

				SetFilters(inputFilters.ToArray());
			}
		}

		public int MaximumLength
		{
			get => maximumLength;
			set
			{
				maximumLength = value;

				if (maxLengthInputFilter != null)
				{
					inputFilters.Remove(maxLengthInputFilter);
				}

				// A value of 0 or less removes the length cap instead of adding a filter.
				if (MaximumLength > 0)
				{
					maxLengthInputFilter = new InputFilterLengthFilter(value);
					inputFilters.Add(maxLengthInputFilter);
				}

				SetFilters(inputFilters.ToArray());
			}
		}

		public int MaxDecimalPlaceCount { get; set; }

		public TextViewPreserveCursorPositionEnum PreserveCursorPosition { get; set; }

		public bool IsDotReplacedByCommaWhenNeeded { get; set; }

		/// <summary>
		/// Without attributes every option keeps its default, so only the emoji and new-line
		/// filters are installed.
		/// </summary>
		public MultiLineTextView(Context context) : base(context)
		{
			Initialize();
		}
		public MultiLineTextView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			InitializeCustomAttributeValues(context, attrs);
			Initialize();
		}

		public MultiLineTextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			InitializeCustomAttributeValues(context, attrs);
			Initialize();
		}

		/// <summary>
		/// The passed icon is replaced by the exclamation_circle_16 drawable. Its bounds are set to
		/// its intrinsic size because setError expects an icon whose bounds are already set.
		/// </summary>
		public override void SetError(Java.Lang.ICharSequence error, Drawable icon)
		{
			// custom implementation of error icon

			icon = Resources.GetDrawable(Resource.Drawable.exclamation_circle_16);
			icon.SetBounds(0, 0, icon.IntrinsicWidth, icon.IntrinsicHeight);
			base.SetError(error, icon);
		}

		public override IInputConnection OnCreateInputConnection(EditorInfo outAttrs)
		{
			var inputConnection = base.OnCreateInputConnection(outAttrs);

			// With new lines off, NoEnterAction is cleared so the keyboard's enter key triggers
			// the editor action instead of inserting a line break.
			if (!IsNewLineEnabled)
			{
				outAttrs.ImeOptions = outAttrs.ImeOptions & ~ImeFlags.NoEnterAction;
			}

			return inputConnection;
		}

		private void Initialize()
		{
			// Replaces the list filled while attributes were read, rebuilding it from the final
			// property values in a fixed order: emoji, alphanumeric, new line, length, decimal
			// places, then dot-to-comma.
			inputFilters = new List<IInputFilter>() { new DisabledEmojiInputFilter() };

			if (IsAlphanumeric)
			{
				alphanumericCharsInputFilter = new AlphanumericCharsInputFilter();
				inputFilters.Add(alphanumericCharsInputFilter);
			}

			if (!IsNewLineEnabled)
			{
				inputFilters.Add(new DisabledNewLineInputFilter());
			}

			if (MaximumLength > 0)
			{
				maxLengthInputFilter = new InputFilterLengthFilter(MaximumLength);
				inputFilters.Add(maxLengthInputFilter);
			}

			if (MaxDecimalPlaceCount > 0)
			{
				inputFilters.Add(new MaxDecimalPlaceCountInputFilter(MaxDecimalPlaceCount));
			}

			// Requires both the property and a manufacturer name that contains SAMSUNG; the name
			// is upper-cased first, so the match ignores case.
			if (IsDotReplacedByCommaWhenNeeded && DeviceInfo.Instance.Manufacturer.ToUpper().Contains("SAMSUNG"))
			{
				inputFilters.Add(new ReplaceDotByCommaInputFilter());
			}

			SetFilters(inputFilters.ToArray());

			// The handler is attached only here, so changing PreserveCursorPosition after
			// construction has no effect.
			if (PreserveCursorPosition.HasFlag(TextViewPreserveCursorPositionEnum.WhenAllTextReplaced))
			{
				AfterTextChanged += HandlePreserveCursorPositionWhenAllTextReplaced;
			}
		}

		/// <summary>
		/// Appends to the filters currently on the view without updating inputFilters, so a later
		/// IsAlphanumeric or MaximumLength assignment drops these filters again.
		/// </summary>
		public void AddFilters(IInputFilter[] filters)
		{
			var currentFilters = GetFilters();
			var newFilters = currentFilters?.Concat(filters).ToArray();
			
			SetFilters(newFilters);
		}

		/// <summary>
		/// When the whole text is replaced the cursor can jump to 0; if it was further along
		/// before, it is put back, clamped to the new length. Example: the cursor was at 7, the
		/// text is replaced by four characters and the cursor lands on 0, so Min(4, 7) moves it to
		/// 4.
		/// </summary>
		private void HandlePreserveCursorPositionWhenAllTextReplaced(object sender, AfterTextChangedEventArgs e)
		{
			var cursorPosition = SelectionStart;
			if (previousCursorPosition > 0 && cursorPosition == 0 && e.Editable != null)
			{
				var selectionLastLocation = Java.Lang.Math.Min(e.Editable.Length(), previousCursorPosition);
				SetSelection(selectionLastLocation);
			}

			// Recorded after every text change, so the next replacement restores the most recent
			// position; cursor moves without a text change are not recorded.
			previousCursorPosition = SelectionStart;
		}

		/// <summary>
		/// Reads the MultiLineTextView styleable; any attribute that is not set falls back to off
		/// or 0. The TypedArray is recycled when done.
		/// </summary>
		private void InitializeCustomAttributeValues(Context context, IAttributeSet attrs)
		{
			var typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.MultiLineTextView);

			IsNewLineEnabled = typedArray.GetBoolean(Resource.Styleable.MultiLineTextView_newLineEnabled, false);
			IsAlphanumeric = typedArray.GetBoolean(Resource.Styleable.MultiLineTextView_alphanumeric, false);
			MaximumLength = typedArray.GetInteger(Resource.Styleable.MultiLineTextView_maxLength, 0);
			MaxDecimalPlaceCount = typedArray.GetInteger(Resource.Styleable.MultiLineTextView_maxDecimalPlaceCount, 0);
			// The integer is cast straight to the flags enum, so the XML value must use the enum's
			// bit values.
			PreserveCursorPosition = (TextViewPreserveCursorPositionEnum)typedArray.GetInteger(Resource.Styleable.MultiLineTextView_preserveCursorPosition, 0);
			IsDotReplacedByCommaWhenNeeded = typedArray.GetBoolean(Resource.Styleable.MultiLineTextView_isDotReplacedByCommaWhenNeeded, false);
			typedArray.Recycle();
		}
	}
}
