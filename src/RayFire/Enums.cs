/*
 * Gathers the option enums for fragmenting and simulation: axis, caching, fade, fragment mode,
 * mass, object type, plane, connectivity, collider and simulation type. Some members have pinned
 * integer values: FadeType.Destroy is 5, ObjectType.NestedCluster is 4, and RFColliderType.None is
 * 4. This skips the values in between, so the integer value of these members is not their position
 * in the list.
 */
namespace RayFire
{
    public enum AxisType
    {
        XRed,
        YGreen,
        ZBlue
    }

    public enum CachingType
    {
        Disable,
        ByFrames,
        ByFragmentsPerFrame
    }

    public enum FadeType
    {
        None,
        SimExclude,
        MoveDown,
        ScaleDown,
        Destroy = 5
    }

    public enum FragmentMode
    {
        Runtime,
        Editor
    }

    public enum MassType
    {
        MaterialDensity,
        MassProperty
    }

    public enum ObjectType
    {
        Mesh,
        MeshRoot,
        SkinnedMesh,
        NestedCluster = 4,
        ConnectedCluster = 5
    }

    public enum PlaneType
    {
        XY,
        XZ,
        YZ
    }

    public enum ConnectivityType
    {
        ByBoundingBox,
        ByMesh
    }

    public enum RFColliderType
    {
        Mesh,
        Box,
        Sphere,
        None = 4
    }

    public enum SimType
    {
        Dynamic,
        Sleeping,
        Inactive,
        Kinematic,
        Static
    }
}
