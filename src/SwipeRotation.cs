/*
 * Rotates this object from touch drags: each move adds the first touch's frame delta, scaled by
 * rotateSpeed and frame time, to pitch and yaw. It then writes both as Euler angles, with yaw
 * offset by -90 degrees in the listed scenes.
 */
using UnityEngine;

public class SwipeRotation : TouchLogic {

	public float pitch;
	public float yaw;
	public float rotateSpeed = 100f;

	void OnTouchMovedAnywhere()
	{
		pitch += Input.GetTouch (0).deltaPosition.y
		* rotateSpeed * Time.deltaTime;
		yaw += Input.GetTouch (0).deltaPosition.x
		* rotateSpeed * Time.deltaTime;

		// Pitch is limited to -60 to 10 degrees; yaw is left unbounded.
		pitch = Mathf.Clamp (pitch, -60f, 10f);

		if (Application.loadedLevelName.Equals ("1") || Application.loadedLevelName.Equals ("2") || Application.loadedLevelName.Equals ("3") || Application.loadedLevelName.Equals ("5") || Application.loadedLevelName.Equals ("6") || Application.loadedLevelName.Equals ("24") || Application.loadedLevelName.Equals ("25"))
			transform.eulerAngles = new Vector3 (pitch, yaw-90f, 0f);
		else
			transform.eulerAngles = new Vector3 (pitch, yaw, 0f);
	}
}
