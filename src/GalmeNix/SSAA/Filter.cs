/*
 * Lists three texture sampling filters: point, bilinear and bicubic.
 */
namespace GalmeNix.SSAA
{
    public enum Filter
    {
        POINT, BILINEAR, BICUBIC
    }
}
