/*
 * Lists three visibility modes; the explicit values 0 to 2 stay stable.
 */
namespace HighlightPlus {
    public enum Visibility {
        Normal = 0,
        AlwaysOnTop = 1,
        OnlyWhenOccluded = 2
    }
}
