using UnityEngine;

/// <summary>
/// The station camera, a child of the main camera. While animCam is set, each frame brings it part
/// of the way back to its parent, so the cut back to the main camera is not a jump.
/// </summary>
public class StationCam : MonoBehaviour
{
	public bool animCam;

	void Update ()
	{
		if (animCam) {
			transform.localPosition = transform.localPosition * (1 - Time.deltaTime);
			Vector3 angles = transform.localRotation.eulerAngles;
			transform.localRotation = Quaternion.Euler (Mathf.LerpAngle (angles.x, 0, Time.deltaTime), Mathf.LerpAngle (angles.y, 0, Time.deltaTime), Mathf.LerpAngle (angles.z, 0, Time.deltaTime));
		}
	}
}
