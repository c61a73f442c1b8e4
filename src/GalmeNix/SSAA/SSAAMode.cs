/*
 * Lists SSAA levels in order: off, half, two times, four times.
 */
namespace GalmeNix.SSAA
{
    public enum SSAAMode
    {
        SSAA_OFF,
        SSAA_HALF,
        SSAA_X2,
        SSAA_X4,
    }
}
