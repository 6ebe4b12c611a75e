/*
 * Three visibility levels, each pinned to a fixed integer value.
 */
namespace NewtonVR
{
    public enum VisibilityLevel
    {
        Invisible = 0,
        Ghost = 70,
        Visible = 100,
    }
}
