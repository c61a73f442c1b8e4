/*
 * Lists the two sweep event kinds: a site event or a circle event.
 */
namespace TGS.Geom {

    enum EVENT_TYPE {
        SiteEvent,
        CircleEvent
    }
}
