/*
 * Surface types for collision sounds, each with a fixed integer value.
 */
namespace NewtonVR
{
    public enum NVRCollisionSoundMaterials
    {
        none = 0,
        _default = 1,
        carpet = 2,
        wood = 3,
        metal = 4,
        glass = 5,
        plastic = 6,
        cardboard = 7,
        EndNewtonVRMaterials = 50,
    }
}
