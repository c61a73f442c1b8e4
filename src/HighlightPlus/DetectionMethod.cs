/*
 * Lists two detection methods: by stencil or by capsule cast.
 */
namespace HighlightPlus {
    public enum DetectionMethod {
        Stencil,
        CapsuleCast
    }
}
