using UnityEngine;

/// <summary>
/// Provides a way to reset orientation for the scene.
/// </summary>
public class OVRResetOrientation : MonoBehaviour
{
	public OVRInput.RawButton resetButton = OVRInput.RawButton.Y;

	/// <summary>
	/// Resets the orientation when the button is hit.
	/// </summary>
	private void Update()
	{
		// Polls only the active controller; a press on any other controller is ignored.
		if (OVRInput.GetDown(resetButton, OVRInput.Controller.Active))
		{
			OVRManager.display.RecenterPose();
		}
	}
}
