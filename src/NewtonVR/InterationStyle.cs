/*
 * Ways an interaction is driven: held, toggled, or by script.
 */
namespace NewtonVR
{
    public enum InterationStyle
    {
        Hold,
        Toggle,
        ByScript,
    }
}
