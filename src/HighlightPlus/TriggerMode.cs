/*
 * Lists the two trigger modes: collider events or raycasts with children.
 */
namespace HighlightPlus {
    public enum TriggerMode {
        ColliderEventsOnlyOnThisObject = 0,
        RaycastOnThisObjectAndChildren = 1
    }
}
