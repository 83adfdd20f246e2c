/*
 * Declares resizing raw image bytes to a given width and height.
 */
namespace GallaTra.Codes
{
    public interface IMediaService
    {
        byte[] ResizeImage(byte[] imageData, float width, float height, string imagePath);
    }
}
