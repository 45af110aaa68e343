/*
 * Runs the Controls library's views without a device and prints what each one shows: the
 * floating-text slider after changes to its value and maximum, LoadingView's label cell in each
 * direction, the lazy views before and after LoadViewAsync, and a plain editor.
 */
using System;
using System.Threading.Tasks;
using Controls;
using Controls.Abstractions.OrientationAdaptiveElement;
using Controls.Enums;
using Xamarin.Forms;

// The host's part: Xamarin.Forms is initialized as the Android activity would do it.
Forms.Init(new Android.Content.Context(), null);

// Maximum 10 and a two-decimal km format shape the label text printed after each value change.
var slider = new DecimalSliderWithFloatingText { Maximum = 10, ValueStringFormat = "{0:0.00} km" };
// Headless there are no renderers to lay the control out, so its parts get the bounds Android would give them.
slider.FindByName<Slider>("Slider").Layout(new Rectangle(0, 33, 300, 40));
slider.FindByName<Grid>("FloatingView").Layout(new Rectangle(0, 0, 40, 30));
slider.Value = 5;
var floatingLabel = slider.FindByName<Label>("FloatingValueLabel");
Console.WriteLine($"Slider: value {slider.Value}, label \"{floatingLabel.Text}\", bubble at {slider.FindByName<Grid>("FloatingView").TranslationX}");
// 42 lies above Maximum 10; the next line prints the value the slider keeps.
slider.Value = 42;
Console.WriteLine($"Slider: value 42 is kept at {slider.Value}, label \"{floatingLabel.Text}\"");
// Maximum drops below the current value, and the line after shows where that leaves Value.
slider.Maximum = 8;
Console.WriteLine($"Slider: Maximum 8 pulls the value to {slider.Value}");

var loadingView = new LoadingView { Text = "Loading shifts", Direction = LoadingView.Directions.Row };
var loadingLabel = loadingView.FindByName<Label>("LoadingLabel");
Console.WriteLine($"LoadingView: \"{loadingLabel.Text}\" in row {Grid.GetRow(loadingLabel)}, column {Grid.GetColumn(loadingLabel)}");
// Direction changes after construction, and the label's row and column are read again.
loadingView.Direction = LoadingView.Directions.Column;
Console.WriteLine($"LoadingView: Column puts it in row {Grid.GetRow(loadingLabel)}, column {Grid.GetColumn(loadingLabel)}");

// The string context is printed back from the built content after loading.
var indicated = new IndicatedLazyView<Label> { BindingContext = "shift 7" };
Console.WriteLine($"IndicatedLazyView: shows {indicated.Content.GetType().Name} before loading");
await indicated.LoadViewAsync();
Console.WriteLine($"IndicatedLazyView: shows {indicated.Content.GetType().Name} bound to \"{indicated.Content.BindingContext}\" after loading");

// OrientedLabel, declared below, is a Label implementing IOrientationAdaptiveElement, so the built
// content can take an orientation.
var adaptive = new OrientationAdaptiveLazyView<OrientedLabel> { BindingContext = "shift 8" };
await adaptive.LoadViewAsync();
// Orientation is set after loading and then read back from the built content.
adaptive.ViewOrientation = ViewOrientations.Landscape;
var oriented = (OrientedLabel)adaptive.Content;
Console.WriteLine($"OrientationAdaptiveLazyView: built {oriented.GetType().Name} bound to \"{oriented.BindingContext}\", orientation {oriented.ViewOrientation}");

var editor = new EditorWithoutUnderline { Text = "Notes for the shift" };
Console.WriteLine($"EditorWithoutUnderline: \"{editor.Text}\"");

/// <summary>
/// Keeps its orientation in the shared bindable property, so it starts as Portrait.
/// </summary>
class OrientedLabel : Label, IOrientationAdaptiveElement
{
    public ViewOrientations ViewOrientation
    {
        get => (ViewOrientations)GetValue(OrientationAdaptiveElement.ViewOrientationProperty);
        set => SetValue(OrientationAdaptiveElement.ViewOrientationProperty, value);
    }
}
