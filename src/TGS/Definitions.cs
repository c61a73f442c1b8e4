using UnityEngine;

namespace TGS {

    /// <summary>
    /// Never is 0, so an unset field means the event never runs.
    /// </summary>
    public enum ExecutionEvent {
        Never,
        Immediate,
        OnlyInEditMode,
        OnStart
    };

    public enum HIGHLIGHT_MODE {
        None,
        Territories,
        Cells
    }

    /// <summary>
    /// Values are explicit and not in order: DualColors is 6 though declared second, Default is 0
    /// and None is 5.
    /// </summary>
    public enum HIGHLIGHT_EFFECT {
        Default,
        DualColors = 6, //first color is line color, second color is fill color; alpha for both is taken from the first color
        TextureAdditive = 1, // cell texture added on top of cell color
        TextureMultiply = 2, // cell texture multiplies color (lighter color = less effect, darker color = more effect)
        TextureColor = 3, // cell texture shows up as blended with color (alpha based)
        TextureScale = 4, // cell texture is resized keeping aspect ratio
        None = 5             // cell is not highlighted when hovered
    }

    public enum CELL_DIRECTION {
        Exiting,
        Entering,
        Both
    }

    public enum OVERLAY_MODE {
        Overlay,
        Ground
    }

    public enum FADER_STYLE {
        FadeOut,
        Blink,
        Flash,
        ColorTemp
    }

    /// <summary>
    /// The last member begins with a lowercase letter; its name is part of the public API, so
    /// renaming breaks callers.
    /// </summary>
    public enum CanCrossCheckType {
        Default,
        IgnoreCanCrossCheckOnAllCells,
        ignoreCanCrossCheckOnStartAndEndCells
    }

    /// <summary>
    /// Hexagonal is 3, leaving 2 unnamed, so a cast from 2 yields an unnamed value.
    /// </summary>
    public enum GRID_TOPOLOGY {
        Irregular,
        Box,
        Hexagonal = 3
    }

}
