using Controls.Enums;

namespace Controls.Abstractions.OrientationAdaptiveElement
{
    /// <summary>
    /// An element whose layout follows the view orientation
    /// </summary>
    public interface IOrientationAdaptiveElement
    {
        ViewOrientations ViewOrientation { get; set; }
    }
}
