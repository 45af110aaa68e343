/*
 * Provides a slider control whose value is shown in a floating label that moves sideways to follow
 * the value. Minimum, Maximum and Value are bindable properties, and their coercion keeps Value
 * inside the range. Whenever Minimum or Maximum changes, Value is clamped again. A stored change
 * to Value calls SliderWithFloatingText_ValueChanged, which formats the label text and computes
 * the label's horizontal offset from the inner Slider's range and width. Clamp comes from
 * Xamarin.Forms.Internals.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Controls
{
    public partial class DecimalSliderWithFloatingText : ContentView
    {
        /// <summary>
        /// Validation rejects any Minimum that is not below the current Maximum. For example, with
        /// the default Maximum of 1.0, a Minimum of 1.0 is refused. Coercion returns the new
        /// Minimum unchanged.
        /// </summary>
        public static readonly BindableProperty MinimumProperty = BindableProperty.Create(
            "Minimum",
            typeof(double),
            typeof(DecimalSliderWithFloatingText),
            0.0,
            BindingMode.OneWay,
            propertyChanged: null,
            propertyChanging: null,
            coerceValue: (bindable, value) =>
            {
                DecimalSliderWithFloatingText slider = (DecimalSliderWithFloatingText)bindable;

                // The new bound comes from the argument because Minimum still holds the old value
                // at this point. Clamping here pulls Value up before the new Minimum is stored.
                slider.Value = slider.Value.Clamp((double)value, slider.Maximum);

                return value;
            },
            validateValue: (bindable, value) =>
            {
                DecimalSliderWithFloatingText slider = (DecimalSliderWithFloatingText)bindable;

                return (double)value < slider.Maximum;
            });

        /// <summary>
        /// Mirrors Minimum. Validation requires a Maximum strictly greater than the current
        /// Minimum, and coercion clamps Value against the incoming Maximum.
        /// </summary>
        public static readonly BindableProperty MaximumProperty = BindableProperty.Create(
            "Maximum",
            typeof(double),
            typeof(DecimalSliderWithFloatingText),
            1.0,
            BindingMode.OneWay,
            propertyChanged: null,
            propertyChanging: null,
            coerceValue: (bindable, value) =>
            {
                DecimalSliderWithFloatingText slider = (DecimalSliderWithFloatingText)bindable;

                slider.Value = slider.Value.Clamp(slider.Minimum, (double)value);

                return value;
            },
            validateValue: (bindable, value) =>
            {
                DecimalSliderWithFloatingText slider = (DecimalSliderWithFloatingText)bindable;

                return (double)value > slider.Minimum;
            });

        /// <summary>
        /// The binding mode is TwoWay, so clamped values flow back to the binding source. Only a
        /// stored change triggers the floating-label update.
        /// </summary>
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(
            "Value",
            typeof(double),
            typeof(DecimalSliderWithFloatingText),
            0.0,
            BindingMode.TwoWay,
            validateValue: null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                DecimalSliderWithFloatingText slider = (DecimalSliderWithFloatingText)bindable;

                slider.SliderWithFloatingText_ValueChanged(new ValueChangedEventArgs((double)oldValue, (double)newValue));
            },
            propertyChanging: null,
            coerceValue: (bindable, value) =>
            {
                DecimalSliderWithFloatingText slider = (DecimalSliderWithFloatingText)bindable;

                // Out-of-range input is clamped rather than rejected. For example, with a range of
                // 0 to 1, setting 1.5 stores 1.0.
                return ((double)value).Clamp(slider.Minimum, slider.Maximum);
            });

        public static readonly BindableProperty ValueStringFormatProperty = BindableProperty.Create(
            "ValueStringFormat",
            typeof(string),
            typeof(DecimalSliderWithFloatingText),
            string.Empty,
            BindingMode.OneWay);

        public DecimalSliderWithFloatingText()
        {
            InitializeComponent();
        }

        public double Minimum
        {
            get => (double)GetValue(MinimumProperty);
            set
            {
                if (Minimum == value)
                {
                    return;
                }

                SetValue(MinimumProperty, value);
                OnPropertyChanged();
            }
        }

        public double Maximum
        {
            get => (double)GetValue(MaximumProperty);
            set
            {
                if (Maximum == value)
                {
                    return;
                }

                SetValue(MaximumProperty, value);
                OnPropertyChanged();
            }
        }

        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set
            {
                if (Value == value)
                {
                    return;
                }

                SetValue(ValueProperty, value);
                OnPropertyChanged();
            }
        }

        public string ValueStringFormat
        {
            get => (string)GetValue(ValueStringFormatProperty);
            set
            {
                if (string.Equals(ValueStringFormat, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(ValueStringFormatProperty, value);
                OnPropertyChanged();
            }
        }

        private void SliderWithFloatingText_ValueChanged(ValueChangedEventArgs e)
        {
            // This returns early if the named elements are not set. It also skips changes smaller
            // than 0.01, so a move from 0.500 to 0.505 leaves both the label text and its position
            // untouched.
            if (Slider is null || FloatingView is null || Math.Abs(e.OldValue - e.NewValue) < 0.01)
            {
                return;
            }

            // ValueStringFormat is used as a composite format with the value as argument {0}, for
            // example "{0:F1}". An empty or null format falls back to the invariant-culture
            // representation.
            FloatingValueLabel.Text = !string.IsNullOrEmpty(ValueStringFormat) ?
                string.Format(ValueStringFormat, e.NewValue) :
                e.NewValue.ToString(CultureInfo.InvariantCulture);

            // The fraction of the range is multiplied by the usable track width, which is the
            // Slider width minus its horizontal margins minus the floating view's width. For
            // example, with a range of 0 to 10, a value of 5, a width of 220, a margin of 20 and a
            // view width of 40, the offset is 5 * 160 / 10 = 80.
            double calculatedPosition = (e.NewValue - Slider.Minimum) * (Slider.Width - Slider.Margin.HorizontalThickness - FloatingView.Width) / (Slider.Maximum - Slider.Minimum);
            FloatingView.TranslationX = calculatedPosition;
        }
    }
}
