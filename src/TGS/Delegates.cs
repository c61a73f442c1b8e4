/*
 * Declares the callback signatures a TerrainGridSystem raises for clicks, highlights, path finding
 * and rectangle selection on cells and territories. Each passes the sending grid first and then an
 * index or positions, so one handler can serve several grids. The highlight callbacks take
 * cancelHighlight by ref, so a handler can write a value back to the caller. The path-finding
 * callbacks return an int for each cell they are asked about.
 */
using UnityEngine;

namespace TGS {

    //================================================================================
    // Cell Click
    //================================================================================

    public delegate void CellClickEvent(TerrainGridSystem sender, int cellIndex, int buttonIndex);

    /// <summary>
    /// Same shape as CellClickEvent but without the button index.
    /// </summary>
    public delegate void CellEvent(TerrainGridSystem sender, int cellIndex);

    //================================================================================
    // Cell Highlight
    //================================================================================

    public delegate void CellHighlightEvent(TerrainGridSystem sender, int cellIndex, ref bool cancelHighlight);

    //================================================================================
    // Territory Click
    //================================================================================

    public delegate void TerritoryClickEvent(TerrainGridSystem sender, int territoryIndex, int buttonIndex);

    /// <summary>
    /// Territory counterpart of CellEvent: the sender plus a territory index, with no button.
    /// </summary>
    public delegate void TerritoryEvent(TerrainGridSystem sender, int territoryIndex);

    //================================================================================
    // Territory Highlight
    //================================================================================

    public delegate void TerritoryHighlightEvent(TerrainGridSystem sender, int territoryIndex, ref bool cancelHighlight);

    //================================================================================
    // Path finding
    //================================================================================

    public delegate int OnPathFindingCrossCell(TerrainGridSystem sender, int cellIndex);

    /// <summary>
    /// Has the same signature as OnPathFindingCrossCell, but the two are separate delegate types.
    /// One method fits either, but an instance of one cannot be assigned to the other.
    /// </summary>
    public delegate int PathFindingEvent(TerrainGridSystem sender, int cellIndex);

    //================================================================================
    // Rectangle selection
    //================================================================================

    public delegate void OnRectangleSelectionEvent(TerrainGridSystem sender, Vector2 localStartPos, Vector2 localEndPos);
}
