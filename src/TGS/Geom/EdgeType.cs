/*
 * Lists four edge classifications, from normal to different transition.
 */
namespace TGS.Geom {
    public enum EdgeType {
        NORMAL,
        NON_CONTRIBUTING,
        SAME_TRANSITION,
        DIFFERENT_TRANSITION
    }
}
