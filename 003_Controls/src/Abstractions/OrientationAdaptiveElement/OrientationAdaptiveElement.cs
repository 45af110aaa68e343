using Controls.Enums;
using Xamarin.Forms;

namespace Controls.Abstractions.OrientationAdaptiveElement
{
    /// <summary>
    /// Holds the view orientation property shared by every <see cref="IOrientationAdaptiveElement"/>
    /// </summary>
    public static class OrientationAdaptiveElement
    {
        public static readonly BindableProperty ViewOrientationProperty = BindableProperty.Create(nameof(IOrientationAdaptiveElement.ViewOrientation), typeof(ViewOrientations), typeof(OrientationAdaptiveElement), ViewOrientations.Portrait);
    }
}
