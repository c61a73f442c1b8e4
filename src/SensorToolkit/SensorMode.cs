/*
 * Lists what a sensor detects: single colliders or whole rigid bodies.
 */
namespace SensorToolkit {
    public enum SensorMode {
        Colliders, RigidBodies
    }
}
