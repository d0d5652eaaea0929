// A stand-in of the analytics service: each event hit is logged.
using UnityEngine;

public class Analytics {
	public static Analytics gua = new Analytics();

	public void sendEventHit(string eventCategory, string eventAction) {
		Debug.Log("Analytics " + eventCategory + " / " + eventAction);
	}
}
