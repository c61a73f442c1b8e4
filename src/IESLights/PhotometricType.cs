namespace IESLights
{
    /// <summary>
    /// Enumerates the three possible light types used in an IES file.
    /// </summary>
    public enum PhotometricType
    {
        /// <summary>
        /// Starts at 1, so TypeB is 2 and TypeA is 3; the default value 0 matches no named member.
        /// </summary>
        TypeC=1,
        TypeB,
        TypeA
    }
}
