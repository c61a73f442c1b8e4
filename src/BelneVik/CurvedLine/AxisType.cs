/*
 * Selects an axis for the curved line: X, Y, Z or Auto.
 */
namespace BelneVik.CurvedLine
{
    public enum AxisType
    {
        AxisX,
        AxisY,
        AxisZ,
        Auto,
    }
}
