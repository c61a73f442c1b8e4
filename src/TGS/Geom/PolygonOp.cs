/*
 * Lists four polygon boolean operations: union, intersection, difference and xor.
 */
namespace TGS.Geom {
    public enum PolygonOp {
        UNION,
        INTERSECTION,
        DIFFERENCE,
        XOR
    }
}
