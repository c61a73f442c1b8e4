/*
 * Lists how the glow is blended: additively or by alpha.
 */
namespace HighlightPlus {
    public enum GlowBlendMode {
        Additive,
        AlphaBlend
    }
}
