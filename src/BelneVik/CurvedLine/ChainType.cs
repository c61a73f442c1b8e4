namespace BelneVik.CurvedLine
{
    /// <summary>
    /// Align is 0 and therefore the default for an unset chain setting.
    /// </summary>
    public enum ChainType
    {
        Align,              //The chained line will orient itself from the previous line
        Alternate,          //The chained line will orient an opposite way
    }
}
