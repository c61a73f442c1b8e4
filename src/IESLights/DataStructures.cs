namespace IESLights
{
    /// <summary>
    /// Enumerates the horizontal data structures available in an <see cref="IESLight"/>
    /// </summary>
    public enum HorizontalType
    {
        /// <summary>
        /// Implicit values 0 to 3, with None last at 3 rather than 0.
        /// </summary>
        Full,
        Half,
        Quadrant,
        None
    }

    /// <summary>
    /// Enumerates the vertical data structures available in an <see cref="IESLight"/>
    /// </summary>
    public enum VerticalType
    {
        /// <summary>
        /// Full is 0, so an unset field reads as Full.
        /// </summary>
        Full,
        Bottom,
        Top
    }
}
