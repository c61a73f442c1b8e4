/*
 * Lists which objects a highlight targets; each value is fixed explicitly.
 */
namespace HighlightPlus {
    public enum TargetOptions {
        Children = 0,
        OnlyThisObject = 1,
        RootToChildren = 2,
        LayerInScene = 3,
        LayerInChildren = 4
    }
}
