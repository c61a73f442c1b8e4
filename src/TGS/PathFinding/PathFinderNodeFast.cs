namespace TGS.PathFinding {

    /// <summary>
    /// PX and PY are ushort, so parent coordinates are limited to 0 to 65535.
    /// </summary>
    struct PathFinderNodeFast {
        public float F; // f = gone + heuristic
        public float G;
        public ushort PX; // Parent
        public ushort PY;
        public byte Status;
        public int Steps; // number of steps to get here
    }
}
