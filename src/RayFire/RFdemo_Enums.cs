using UnityEngine;
using UnityEngine.Events;

namespace RayFire
{
    /// <summary>
    /// Fragmentation fragments axis type
    /// </summary>
    public enum AxisType
    {
        XRed,
        YGreen,
        ZBlue
    }

    /// <summary>
    /// Fragmentation caching type
    /// </summary>
    public enum CachingType
    {
        Disable,
        ByFrames,
        ByFragmentsPerFrame
    }

    /// <summary>
    /// Fragment connectivity type
    /// </summary>
    public enum ConnectivityType
    {
        ByBoundingBox,
        ByMesh
    }

    /// <summary>
    /// Demolition type
    /// </summary>
    public enum DemolitionType
    {
        None,                 // Feature is disabled
        Runtime,              // Runtime fragmentation with preview (fragmentation with fading up on each collision)
        AwakePrecache,        // Object fragmentation on Awake, visualization at runtime only by collider impact
        AwakePrefragment,     // Load prefragmented mesh and visualization at runtime only by collider impact
        ManualPrefabPrecache, // Runtime fragmentation by fragment prefab instantiation (through Demolish() method) 
        ManualPrecache,       // Runtime fragmentation by fragment prefab instantiation (through Demolish() method) 
        ManualPrefragment,    // Load prefragmented mesh into RayFire component and instantiate fragments at runtime (through Demolish() method) 
        /// <summary>
        /// The value is set to 9 explicitly, so there is a gap after ManualPrefragment (6). Stored
        /// or serialised values depend on these numbers, so inserting members before this line
        /// would shift the implicit ones.
        /// </summary>
        ReferenceDemolition = 9   // Runtime fragmentation by fragment references  
    }

    /// <summary>
    /// Fadeout type
    /// </summary>
    public enum FadeType
    {
        None,          // Fading is off
        SimExclude,    // Fades when simulation is off using per fragment impact timing                     
        MoveDown,      // Fade by moving down 
        ScaleDown,     // Fades by scaling down
        /// <summary>
        /// Values 4 and below cover the implicit members. Destroy is pinned at 5 so its stored
        /// value stays the same if members are added before it.
        /// </summary>
        Destroy = 5    // Remove fragment right away
    }

    /// <summary>
    /// Fragmentation fragment preset type 
    /// </summary>
    public enum FragType
    {
        Voronoi,     // 0 index in preset list
        Splinters,   // 1 index in preset list
        Slabs,       // 2 index in preset list
        Radial,      // 3 index in preset list
        /// <summary>
        /// Only the first four values line up with preset list indices 0 to 3. The gaps after that
        /// mean code must not use a FragType value as a list index beyond Radial.
        /// </summary>
        Custom = 5,
        Slices = 7,
        Tets = 11,       // Tetrahedron based fragments
        Decompose = 15   // Decompose mesh geometry into fragments
    }

    /// <summary>
    /// Fragment division mode
    /// </summary>
    public enum FragmentMode
    {
        Runtime, // Runtime mode
        Editor   // Editor mode
    }

    /// <summary>
    /// Mass calculation type
    /// </summary>
    public enum MassType
    {
        MaterialDensity,
        MassProperty
    }

    /// <summary>
    /// Material type 
    /// </summary>
    public enum MaterialType
    {
        HeavyMetal, // Metal, Steel, Copper, Bronze, Iron
        LightMetal, // Aluminium, Silver, Gold, Platinum
        DenseRock,  // Basalt, Granite, Gneiss, Marble
        PorousRock, // Chalk, Travertine, Limestone, Sandstone
        Concrete,   // Concrete, Adobe
        Brick,      // Clay 
        Glass,      // Glass 
        Rubber,     // Rubber
        Ice,        // Ice
        Wood        // Wood
    }

    /// <summary>
    /// Object type component is assigned to
    /// </summary>
    public enum ObjectType
    {
        Mesh,            // Object can have multiple children Objects
        MeshRoot,        // Root Object can have multiple nested Objects
        SkinnedMesh,     // Object can have multiple children Objects
        /// <summary>
        /// Value 3 is left unused. The cluster values are explicit, so saved assets keep their
        /// meaning.
        /// </summary>
        NestedCluster = 4,   // Object can have only one child Object
        ConnectedCluster = 5 // Object can have many child Objects treating them as a single Object
    }

    /// <summary>
    /// Fragments detachement plane type
    /// </summary>
    public enum PlaneType
    {
        XY,
        XZ,
        YZ
    }

    /// <summary>
    /// Collider type that one is applied to
    /// </summary>
    public enum RFColliderType
    {
        Mesh,           // Convex mesh collider
        Box,            // Box collider
        Sphere,         // Sphere collider
        /// <summary>
        /// None is pinned at 4, leaving 3 unused between Sphere and None.
        /// </summary>
        None = 4        // No colliders 
    }

    /// <summary>
    /// Rigidbody simulation type
    /// </summary>
    public enum SimType
    {
        Dynamic,        // Dynamic Simulating rigidbody 
        Sleeping,       // Dynamic sleeping rigidbody
        /// <summary>
        /// Per the comments, Inactive and Kinematic differ in the rigidbody isKinematic setting,
        /// while Static means there is no rigidbody at all.
        /// </summary>
        Inactive,       // Rigidbody isKinematic = false
        Kinematic,      // Rigidbody isKinematic = true
        Static          // Rigidbody component is null
    }
}
