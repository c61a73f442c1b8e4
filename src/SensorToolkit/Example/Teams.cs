/*
 * Lists the example teams: Yellow, Magenta, or None for no team.
 */
namespace SensorToolkit.Example{
    public enum Teams{
        Yellow, Magenta, None
    }
}
