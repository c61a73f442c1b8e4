/*
 * Lists the five render scaling strategies, from SSAA to Custom.
 */
namespace GalmeNix.SSAA
{
    public enum RenderMode
    {
        SSAA,
        ResolutionScale,
        PerAxisScale,
        AdaptiveResolution,
        Custom
    }
}
