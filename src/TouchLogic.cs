using UnityEngine;

/// <summary>
/// Base of touch-driven scripts: each touch that moved this frame is passed on as the message
/// OnTouchMovedAnywhere.
/// </summary>
public class TouchLogic : MonoBehaviour {

	void Update () {
		foreach (Touch t in Input.touches) {
			if (t.phase == TouchPhase.Moved) {
				SendMessage ("OnTouchMovedAnywhere", t);
			}
		}
	}
}
