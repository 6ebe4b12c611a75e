using UnityEngine;


/// <summary>
/// Provided for applications to render a wait cursor during loading.
/// </summary>
public class OVRWaitCursor : MonoBehaviour
{
	public Vector3 rotateSpeeds = new Vector3(0, 0, -60);

	private void Update()
	{
		// Scaled by smoothed frame time, the default spins 60 degrees per second about Z.
		this.transform.Rotate(rotateSpeeds * Time.smoothDeltaTime);
	}
}
