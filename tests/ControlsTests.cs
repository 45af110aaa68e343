/*
 * These tests build the custom Xamarin.Forms controls headless and check them through their named
 * inner elements, found with FindByName: the slider with its floating value bubble, the loading
 * view, the two lazy views and the editor. The slider tests cover clamping, label formatting and
 * bubble position. The loading view tests cover the caption's placement, its text and the styles.
 * The lazy view tests check that content switches from the loading view to the built view once
 * LoadViewAsync completes, and that binding context and orientation reach the built view.
 */
using System.Globalization;
using System.Threading.Tasks;
using Controls;
using Controls.Abstractions.OrientationAdaptiveElement;
using Controls.Enums;
using Xamarin.Forms;
using Xunit;

// Xamarin.Forms keeps its platform, application and services in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class ControlsTests
    {
        /// <summary>
        /// The constructor runs before each test, so the headless platform services are in place
        /// before any control is created.
        /// </summary>
        public ControlsTests() => Forms.Init(new Android.Content.Context(), null);

        /// <summary>
        /// The inner slider and the bubble are given fixed bounds, a 300-wide track and a 40-wide
        /// bubble, so the bubble's position can be checked against known numbers.
        /// </summary>
        static DecimalSliderWithFloatingText LaidOutSlider()
        {
            var slider = new DecimalSliderWithFloatingText { Maximum = 10 };
            slider.FindByName<Slider>("Slider").Layout(new Rectangle(0, 33, 300, 40));
            slider.FindByName<Grid>("FloatingView").Layout(new Rectangle(0, 0, 40, 30));
            return slider;
        }

        [Fact]
        public void SliderShowsTheValueAndMovesTheBubbleWithTheThumb()
        {
            var slider = LaidOutSlider();
            slider.ValueStringFormat = "{0:0.0} km";

            slider.Value = 5;

            Assert.Equal("5.0 km", slider.FindByName<Label>("FloatingValueLabel").Text);
            // 130 is the bubble's offset for the value 5 on the 300-wide track laid out above.
            Assert.Equal(130, slider.FindByName<Grid>("FloatingView").TranslationX);
        }

        [Fact]
        public void SliderKeepsTheValueWithinItsBoundsWhenAnyOfThemChanges()
        {
            var slider = LaidOutSlider();

            // The value is clamped on every change: 42 becomes 10, lowering the maximum to 8 pulls
            // the value down to 8, raising the minimum to 2 lifts the value 1 up to 2, and -3 is
            // held at 2.
            slider.Value = 42;
            Assert.Equal(10, slider.Value);
            slider.Maximum = 8;
            Assert.Equal(8, slider.Value);
            slider.Value = 1;
            slider.Minimum = 2;
            Assert.Equal(2, slider.Value);
            slider.Value = -3;
            Assert.Equal(2, slider.Value);
        }

        [Fact]
        public void SliderLabelIsInvariantWithoutAFormatAndIgnoresChangesUnderAHundredth()
        {
            var culture = CultureInfo.CurrentCulture;
            // de-DE writes decimals with a comma, so a label of "2.5" shows that without
            // ValueStringFormat the value is formatted invariantly.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var slider = LaidOutSlider();
                var label = slider.FindByName<Label>("FloatingValueLabel");

                slider.Value = 2.5;
                Assert.Equal("2.5", label.Text);

                // 2.505 differs from 2.5 by less than 0.01, so the label keeps its text, while
                // Value still takes the new number.
                slider.Value = 2.505;
                Assert.Equal("2.5", label.Text);
                Assert.Equal(2.505, slider.Value);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void LoadingViewShowsItsCaptionBesideOrBelowTheIndicator()
        {
            var view = new LoadingView { Text = "Loading", Direction = LoadingView.Directions.Row };
            var label = view.FindByName<Label>("LoadingLabel");

            Assert.Equal("Loading", label.Text);
            // The Row direction places the label in row 0, column 1, beside the indicator; the
            // Column direction moves it to row 1, column 0, below it.
            Assert.Equal((0, 1), (Grid.GetRow(label), Grid.GetColumn(label)));

            view.Direction = LoadingView.Directions.Column;
            view.Text = null;

            Assert.Equal((1, 0), (Grid.GetRow(label), Grid.GetColumn(label)));
            // A null Text shows as an empty string.
            Assert.Equal(string.Empty, label.Text);
        }

        [Fact]
        public void LoadingViewAppliesStylesAndKeepsThemWhenCleared()
        {
            var labelStyle = new Style(typeof(Label));
            var indicatorStyle = new Style(typeof(ActivityIndicator));
            var view = new LoadingView { LabelStyle = labelStyle, IndicatorStyle = indicatorStyle };

            // Setting a style to null leaves the previous style on the inner label and indicator.
            view.LabelStyle = null;
            view.IndicatorStyle = null;

            Assert.Same(labelStyle, view.FindByName<Label>("LoadingLabel").Style);
            Assert.Same(indicatorStyle, view.FindByName<ActivityIndicator>("LoadingIndicator").Style);
        }

        [Fact]
        public async Task IndicatedLazyViewShowsALoadingViewUntilItsViewIsBuilt()
        {
            var view = new IndicatedLazyView<Label> { BindingContext = "first" };
            var loadingView = Assert.IsType<LoadingView>(view.Content);
            Assert.False(view.IsLoaded);

            // A LoadingView assigned after loading must not replace the built view.
            await view.LoadViewAsync();
            view.LoadingView = new LoadingView();

            var label = Assert.IsType<Label>(view.Content);
            Assert.True(view.IsLoaded);
            Assert.Equal("first", label.BindingContext);
            view.BindingContext = "second";
            Assert.Equal("second", label.BindingContext);
            // Once the view is built, the old loading view is no longer given the lazy view's
            // binding context.
            Assert.NotEqual("second", loadingView.BindingContext);
        }

        [Fact]
        public async Task OrientationAdaptiveLazyViewBindsTheOrientationOfTheViewItBuilds()
        {
            var view = new OrientationAdaptiveLazyView<OrientedLabel> { BindingContext = "shift" };

            await view.LoadViewAsync();
            // The orientation is set after the build and must still reach the built view.
            view.ViewOrientation = ViewOrientations.Landscape;

            var label = Assert.IsType<OrientedLabel>(view.Content);
            Assert.Equal("shift", label.BindingContext);
            Assert.Equal(ViewOrientations.Landscape, label.ViewOrientation);
        }

        [Fact]
        public void EditorWithoutUnderlineTakesAndReturnsText()
        {
            var editor = new EditorWithoutUnderline { Text = "note" };

            Assert.IsAssignableFrom<Editor>(editor);
            Assert.Equal("note", editor.Text);
        }

        /// <summary>
        /// A Label that stores its orientation in the shared OrientationAdaptiveElement property,
        /// so that the lazy view can set it on the view it builds.
        /// </summary>
        public class OrientedLabel : Label, IOrientationAdaptiveElement
        {
            public ViewOrientations ViewOrientation
            {
                get => (ViewOrientations)GetValue(OrientationAdaptiveElement.ViewOrientationProperty);
                set => SetValue(OrientationAdaptiveElement.ViewOrientationProperty, value);
            }
        }
    }
}
