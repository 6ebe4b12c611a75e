// Stand-in for Oculus's OVR plug-in: controller buttons and the display's recentring.
using UnityEngine;

public static class OVRInput
{
    public enum RawButton { None, A, B, X, Y }

    public enum Controller { None, Active }

    internal static RawButton pressed;

    /// <summary>
    /// True only for the button Program stored in pressed, and only with Controller.Active. The
    /// real OVRInput reads the controllers' actual state.
    /// </summary>
    public static bool GetDown(RawButton button, Controller controller) =>
        button != RawButton.None && button == pressed && controller == Controller.Active;
}

public static class OVRManager
{
    public static readonly OVRDisplay display = new OVRDisplay();
}

public class OVRDisplay
{
    public void RecenterPose() => Debug.Log("OVR: the view was recentred");
}
