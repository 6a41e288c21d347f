/*
 * Image file formats taken by the camera and gallery launch calls: PNG (0) and JPEG (1).
 */
namespace Zenlano.Model.Delivery
{
    public enum FileFormatEnum
    {
        PNG,
        JPEG
    }
}
