/*
 * Which VR runtime is in use, or a non-VR fallback.
 */
namespace NewtonVR
{
    public enum NVRSDKIntegrations
    {
        None,
        FallbackNonVR,
        SteamVR,
        Oculus,
    }
}
