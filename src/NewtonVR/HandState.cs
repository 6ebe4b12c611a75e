/*
 * Named states for a controller hand's grip and interaction.
 */
namespace NewtonVR
{
    public enum HandState
    {
        Uninitialized,
        Idle,
        GripDownNotInteracting,
        GripDownInteracting,
        GripToggleOnNotInteracting,
        GripToggleOnInteracting,
        GripToggleOff,
    }
}
