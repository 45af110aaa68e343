/*
 * Xamarin.Forms content view that shows a loading label and a loading indicator and exposes four
 * bindable properties for them. Each property's change callback writes the new value to a child
 * control or switches the view's visual state. Text and the two styles go to the label and
 * indicator that InitializeComponent creates. Direction picks between the Row and Column visual
 * states. Each setter returns early when the value is unchanged and otherwise stores it through
 * SetValue.
 */
using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingView : ContentView
    {
        /// <summary>
        /// The state names are the enum member names, so the visual states the view moves to are
        /// named "Row" and "Column".
        /// </summary>
        public const string RowKey = nameof(Directions.Row);
        public const string ColumnKey = nameof(Directions.Column);

        /// <summary>
        /// The default None does not run the callback, so no visual state is chosen until Direction
        /// is first set to another value.
        /// </summary>
        public static readonly BindableProperty DirectionProperty = BindableProperty.Create(
            nameof(Direction),
            typeof(Directions),
            typeof(LoadingView),
            Directions.None,
            BindingMode.TwoWay,
            propertyChanged: OnDirectionPropertyChanged);
        public Directions Direction
        {
            get => (Directions)GetValue(DirectionProperty);
            set
            {
                if (Direction == value) return;

                SetValue(DirectionProperty, value);
                OnPropertyChanged(nameof(Direction));
            }
        }
        private static void OnDirectionPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Returns without action for any other bindable or a value that is not a Directions
            // member.
            if (!(bindable is LoadingView uiView && newValue is Directions directions))
                return;

            // Any value other than Column, including None, selects the Row state; setting None
            // after Column moves the view back to Row.
            VisualStateManager.GoToState(uiView, directions == Directions.Column ? ColumnKey : RowKey);
        }

        public enum Directions
        {
            None,
            Row,
            Column
        }

        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            nameof(Text),
            typeof(string),
            typeof(LoadingView),
            null,
            BindingMode.TwoWay,
            propertyChanged: OnTextPropertyChanged);
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set
            {
                // Uses an ordinal, case-sensitive comparison, so "Load" and "load" count as
                // different values.
                if (string.Equals(Text, value, StringComparison.Ordinal)) return;

                SetValue(TextProperty, value);
                OnPropertyChanged(nameof(Text));
            }
        }
        private static void OnTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is LoadingView uiView)) return;

            // A null Text becomes an empty string on the label rather than null.
            uiView.LoadingLabel.Text = newValue as string ?? string.Empty;
        }

        public static readonly BindableProperty LabelStyleProperty = BindableProperty.Create(
            nameof(LabelStyle),
            typeof(Style),
            typeof(LoadingView),
            null,
            BindingMode.TwoWay,
            propertyChanged: (bindable, _, newValue) =>
            {
                if (!(bindable is LoadingView uiView)) return;

                // A null style is ignored, so the label keeps the last style it was given.
                if (newValue is Style style)
                {
                    uiView.LoadingLabel.Style = style;
                }
            });
        public Style LabelStyle
        {
            get => (Style)GetValue(LabelStyleProperty);
            set
            {
                if (Equals(LabelStyle, value)) return;

                SetValue(LabelStyleProperty, value);
                OnPropertyChanged(nameof(LabelStyle));
            }
        }

        public static readonly BindableProperty IndicatorStyleProperty = BindableProperty.Create(
            nameof(IndicatorStyle),
            typeof(Style),
            typeof(LoadingView),
            null,
            BindingMode.TwoWay,
            propertyChanged: (bindable, _, newValue) =>
            {
                if (!(bindable is LoadingView uiView)) return;

                // A null style is ignored here too, so the indicator keeps its previous style.
                if (newValue is Style style)
                {
                    uiView.LoadingIndicator.Style = style;
                }
            });
        public Style IndicatorStyle
        {
            get => (Style)GetValue(IndicatorStyleProperty);
            set
            {
                if (Equals(IndicatorStyle, value)) return;

                SetValue(IndicatorStyleProperty, value);
                OnPropertyChanged(nameof(IndicatorStyle));
            }
        }

        public LoadingView()
        {
            // Creates the child label and indicator that the change callbacks write to.
            InitializeComponent();
        }
    }
}
