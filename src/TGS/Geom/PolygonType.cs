/*
 * Marks a polygon's role in an operation: subject or clipping.
 */
namespace TGS.Geom {
    public enum PolygonType {
        SUBJECT,
        CLIPPING
    }
}
