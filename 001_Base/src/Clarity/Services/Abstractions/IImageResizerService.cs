/*
 * Gives image bytes resized to the expected width and height.
 */
namespace Clarity.Services.Abstractions
{
    public interface IImageResizerService
    {
        byte[] ResizeImage(byte[] originalData, int expectedWidth, int expectedHeight);
    }
}
