namespace TGS.PathFinding {

    /// <summary>
    /// Delegate for movement cost function. Return the movement cost for the given tile
    /// </summary>
    public delegate float OnCellCross(TerrainGridSystem sender, int cellIndex);
}
