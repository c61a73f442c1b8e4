/*
 * Lists three output image file formats: JPG, PNG and EXR.
 */
namespace GalmeNix.SSAA
{
    public enum ImageFormat
    {
        JPG, PNG, EXR
    }
}
