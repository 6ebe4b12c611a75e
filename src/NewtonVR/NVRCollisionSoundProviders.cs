/*
 * Which audio backend plays collision sounds: none, Unity or FMOD.
 */
namespace NewtonVR
{
    public enum NVRCollisionSoundProviders
    {
        None,
        Unity,
        FMOD,
    }
}
