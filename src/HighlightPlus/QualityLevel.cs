/*
 * Lists three highlight quality levels, from Fastest up to Highest.
 */
namespace HighlightPlus {
    public enum QualityLevel {
        Fastest,
        High,
        Highest
    }
}
