/*
 * Orientations an IOrientationAdaptiveElement follows; its bindable property defaults to Portrait.
 */
namespace Controls.Enums
{
    public enum ViewOrientations
    {
        Portrait,
        Landscape
    }
}
