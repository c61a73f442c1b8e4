/*
 * Lists the two JSON text layouts for output: Compact or Indent.
 */
namespace BridaVo
{
    public enum JSONTextMode
    {
        Compact,
        Indent
    }
}
