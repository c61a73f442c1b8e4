/*
 * Lists see-through modes; the fixed values 0 to 2 keep stored settings.
 */
namespace HighlightPlus {
    public enum SeeThroughMode {
        WhenHighlighted = 0,
        AlwaysWhenOccluded = 1,
        Never = 2
    }
}
