/*
 * Lists where raycasts start: the mouse position or camera direction.
 */
namespace HighlightPlus {
    public enum RayCastSource {
        MousePosition,
        CameraDirection
    }
}
