/*
 * Switches the post anti-aliasing pass either off or to FSSAA.
 */
namespace GalmeNix.SSAA
{
    public enum PostAntiAliasingMode
    {
        Off, FSSAA
    }
}
